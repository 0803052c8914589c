/*
 * A popup step of a survey sequence that keeps the user and survey objects it is given. Turning on
 * any of five switches waits half a second, stores that switch's number (1 to 5) in the survey's
 * DesignExterno and passes this page and a new PagePesquisa06 to App.ChangeModalPage. The same two
 * objects go to PagePesquisa06.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Extensions;

using MiveVio.Shared.Entities;

namespace MiveVio.Pesquisa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PagePesquisa05 : Rg.Plugins.Popup.Pages.PopupPage
    {
        Usuario _usuario;
        MiveVio.Shared.Entities.Pesquisa _pesquisa;

        public PagePesquisa05(Usuario usuario, MiveVio.Shared.Entities.Pesquisa pesquisa)
        {
            InitializeComponent();

            // References are kept as given, so the answer set here lands on the caller's survey
            // object.
            _usuario = usuario;
            _pesquisa = pesquisa;
        }

        protected override bool OnBackButtonPressed()
        {
            ClosePopUps();
            // ClosePopUps is async void and not awaited, so the base handler runs before the
            // popups have finished closing.
            return base.OnBackButtonPressed();
        }

        private async void ClosePopUps()
        {
            await App.ClosePopupPages();
        }

        private async void swtResposta1_Toggled(object sender, ToggledEventArgs args)
        {
            // Only switching on records an answer; switching off does nothing.
            if (args.Value)
            {
                // The switch shows its on state for 500 ms before the page changes.
                await Task.Delay(500);
                _pesquisa.DesignExterno = 1;
                await App.ChangeModalPage(this, new PagePesquisa06(_usuario, _pesquisa), true);
            }
        }

        private async void swtResposta2_Toggled(object sender, ToggledEventArgs args)
        {
            if (args.Value)
            {
                await Task.Delay(500);
                // Each handler differs only in this value, which equals its switch number.
                _pesquisa.DesignExterno = 2;
                await App.ChangeModalPage(this, new PagePesquisa06(_usuario, _pesquisa), true);
            }
        }

        private async void swtResposta3_Toggled(object sender, ToggledEventArgs args)
        {
            if (args.Value)
            {
                await Task.Delay(500);
                _pesquisa.DesignExterno = 3;
                await App.ChangeModalPage(this, new PagePesquisa06(_usuario, _pesquisa), true);
            }
        }

        private async void swtResposta4_Toggled(object sender, ToggledEventArgs args)
        {
            if (args.Value)
            {
                await Task.Delay(500);
                _pesquisa.DesignExterno = 4;
                await App.ChangeModalPage(this, new PagePesquisa06(_usuario, _pesquisa), true);
            }
        }

        private async void swtResposta5_Toggled(object sender, ToggledEventArgs args)
        {
            if (args.Value)
            {
                await Task.Delay(500);
                _pesquisa.DesignExterno = 5;
                await App.ChangeModalPage(this, new PagePesquisa06(_usuario, _pesquisa), true);
            }
        }
    }
}
