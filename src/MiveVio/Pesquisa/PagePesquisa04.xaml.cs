/*
 * Survey popup that records a driveability rating from 1 to 5 through five switches. Turning a
 * switch on waits 500 ms, writes its number into the shared survey object's Dirigibilidade, then
 * hands this page and a new PagePesquisa05 to App.ChangeModalPage. The same user and survey
 * objects go to that page, so answers from earlier steps travel with it.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Enums;

using CarouselView.FormsPlugin.Abstractions;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Services;

using MiveVio.Shared.Entities;

namespace MiveVio.Pesquisa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PagePesquisa04 : PopupPage
    {
        //
        // Usuário
        //
        Usuario _usuario;

        //
        // Pesquisa
        //
        MiveVio.Shared.Entities.Pesquisa _pesquisa;

        /// <summary>
        /// The survey object received here is the one the switch handlers write to and pass on.
        /// </summary>
        public PagePesquisa04(Usuario usuario, MiveVio.Shared.Entities.Pesquisa pesquisa)
        {
            InitializeComponent();

            _usuario = usuario;

            _pesquisa = pesquisa;

        }

        protected override bool OnBackButtonPressed()
        {
            // ClosePopUps is async void and is not awaited, so the base back handling runs without
            // waiting for the popups to close.
            this.ClosePopUps();
            return base.OnBackButtonPressed();
        }
        //sobrecarga do método para sair do exit do android

        async void ClosePopUps()
        {
            await App.ClosePopupPages();
        }

        async void swtResposta1_Toggled(System.Object sender, Xamarin.Forms.ToggledEventArgs args)
        {
            // Only turning a switch on moves forward; turning it off (args.Value false) leaves the
            // survey unchanged.
            if (args.Value)
            {
                await Task.Delay(500);

                _pesquisa.Dirigibilidade = 1;

                await App.ChangeModalPage(this, new PagePesquisa05(_usuario, _pesquisa), true);
            }
        }

        /// <summary>
        /// Works like the first switch but stores 2; the handlers below store 3, 4 and 5.
        /// </summary>
        async void swtResposta2_Toggled(System.Object sender, Xamarin.Forms.ToggledEventArgs args)
        {
            if (args.Value)
            {
                await Task.Delay(500);

                _pesquisa.Dirigibilidade = 2;

                await App.ChangeModalPage(this, new PagePesquisa05(_usuario, _pesquisa), true);
            }
        }

        async void swtResposta3_Toggled(System.Object sender, Xamarin.Forms.ToggledEventArgs args)
        {
            if (args.Value)
            {
                await Task.Delay(500);

                _pesquisa.Dirigibilidade = 3;

                await App.ChangeModalPage(this, new PagePesquisa05(_usuario, _pesquisa), true);
            }
        }

        async void swtResposta4_Toggled(System.Object sender, Xamarin.Forms.ToggledEventArgs args)
        {
            if (args.Value)
            {
                await Task.Delay(500);

                _pesquisa.Dirigibilidade = 4;

                await App.ChangeModalPage(this, new PagePesquisa05(_usuario, _pesquisa), true);
            }
        }

        async void swtResposta5_Toggled(System.Object sender, Xamarin.Forms.ToggledEventArgs args)
        {
            if (args.Value)
            {
                await Task.Delay(500);

                _pesquisa.Dirigibilidade = 5;

                // 5 is the highest rating on this page.
                await App.ChangeModalPage(this, new PagePesquisa05(_usuario, _pesquisa), true);
            }
        }

    }
}
