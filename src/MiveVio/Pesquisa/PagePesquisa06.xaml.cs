/*
 * Shows one survey step as a popup, where the user picks one of five panel designs and is then
 * moved on to the next step. Each switch handler waits half a second once its switch is turned on.
 * It then stores its number, 1 to 5, in the survey's DesignPainel and swaps this page for
 * PagePesquisa07. The same user and survey objects are passed along, so the choice travels forward
 * with them.
 */
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using MiveVio.Shared.Entities;
using View = Xamarin.Forms.View;

namespace MiveVio.Pesquisa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PagePesquisa06 : PopupPage
    {
        /// <summary>
        /// Neither field is read here except to pass it on; the survey object carries the answers
        /// from step to step.
        /// </summary>
        Usuario _usuario;
        MiveVio.Shared.Entities.Pesquisa _pesquisa;

        public PagePesquisa06(Usuario usuario, Shared.Entities.Pesquisa pesquisa)
        {
            InitializeComponent();

            _usuario = usuario;
            _pesquisa = pesquisa;
        }

        protected override bool OnBackButtonPressed()
        {
            // ClosePopUps is async void, so closing the popups is started but not awaited before
            // the base back handling returns.
            ClosePopUps();
            return base.OnBackButtonPressed();
        }

        private async void ClosePopUps()
        {
            await App.ClosePopupPages();
        }

        async void swtResposta1_Toggled(object sender, ToggledEventArgs args)
        {
            // Only turning a switch on counts as a choice; turning one off does nothing.
            if(args.Value == true)
            {
                await Task.Delay(500);
                _pesquisa.DesignPainel = 1;
                // PagePesquisa07 receives the same survey object, so it sees the DesignPainel
                // value set on the line above.
                await App.ChangeModalPage(this, new PagePesquisa07(_usuario, _pesquisa), true);
            }
        }

        async void swtResposta2_Toggled(object sender, ToggledEventArgs args)
        {
            if (args.Value == true)
            {
                await Task.Delay(500);
                // Handlers 2 to 5 repeat the first and differ only in the number stored; for
                // example, the third switch stores 3.
                _pesquisa.DesignPainel = 2;
                await App.ChangeModalPage(this, new PagePesquisa07(_usuario, _pesquisa), true);
            }
        }

        async void swtResposta3_Toggled(object sender, ToggledEventArgs args)
        {
            if (args.Value == true)
            {
                await Task.Delay(500);
                _pesquisa.DesignPainel = 3;
                await App.ChangeModalPage(this, new PagePesquisa07(_usuario, _pesquisa), true);
            }
        }

        async void swtResposta4_Toggled(object sender, ToggledEventArgs args)
        {
            if (args.Value == true)
            {
                await Task.Delay(500);
                _pesquisa.DesignPainel = 4;
                await App.ChangeModalPage(this, new PagePesquisa07(_usuario, _pesquisa), true);
            }
        }

        async void swtResposta5_Toggled(object sender, ToggledEventArgs args)
        {
            if (args.Value == true)
            {
                await Task.Delay(500);
                _pesquisa.DesignPainel = 5;
                await App.ChangeModalPage(this, new PagePesquisa07(_usuario, _pesquisa), true);
            }
        }
    }
}
