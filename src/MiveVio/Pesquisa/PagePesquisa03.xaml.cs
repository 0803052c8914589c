/*
 * Shows one step of a survey as a popup, where the user answers by turning on one of five
 * switches. Turning switch N on stores N as the survey's DesempenhoGeral score. After a 500 ms
 * pause, the page passes the user and the updated survey to App.ChangeModalPage along with a new
 * PagePesquisa04. The back button closes the open popups.
 */
using MiveVio.Shared.Entities;
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiveVio.Pesquisa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PagePesquisa03 : PopupPage
    {
        /// <summary>
        /// The user and survey come from the previous step and are handed unchanged to the next
        /// page, apart from the score this page writes.
        /// </summary>
        Usuario _usuario;
        Shared.Entities.Pesquisa _pesquisa;

        public PagePesquisa03(Usuario usuario, Shared.Entities.Pesquisa pesquisa)
        {
            InitializeComponent();

            _usuario = usuario;
            _pesquisa = pesquisa;
        }

        protected override bool OnBackButtonPressed()
        {
            // ClosePopUps is async void, so the close is started but not awaited, and the base
            // handler runs right away.
            ClosePopUps();

            return base.OnBackButtonPressed();
        }

        private async void ClosePopUps()
        {
            await App.ClosePopupPages();
        }

        private async void swtResposta1_Toggled(object sender, ToggledEventArgs args)
        {
            // Nothing happens when a switch is turned off; only turning one on records a score and
            // moves the survey forward.
            if (args.Value)
            {
                await Task.Delay(500);
                _pesquisa.DesempenhoGeral = 1;
                await App.ChangeModalPage(this, new PagePesquisa04(_usuario, _pesquisa), true);
            }
        }

        private async void swtResposta2_Toggled(object sender, ToggledEventArgs args)
        {
            if (args.Value)
            {
                await Task.Delay(500);
                _pesquisa.DesempenhoGeral = 2;
                await App.ChangeModalPage(this, new PagePesquisa04(_usuario, _pesquisa), true);
            }
        }

        private async void swtResposta3_Toggled(object sender, ToggledEventArgs args)
        {
            if (args.Value)
            {
                await Task.Delay(500);
                _pesquisa.DesempenhoGeral = 3;
                await App.ChangeModalPage(this, new PagePesquisa04(_usuario, _pesquisa), true);
            }
        }

        private async void swtResposta4_Toggled(object sender, ToggledEventArgs args)
        {
            if (args.Value)
            {
                await Task.Delay(500);
                _pesquisa.DesempenhoGeral = 4;
                await App.ChangeModalPage(this, new PagePesquisa04(_usuario, _pesquisa), true);
            }
        }

        private async void swtResposta5_Toggled(object sender, ToggledEventArgs args)
        {
            if (args.Value)
            {
                await Task.Delay(500);
                _pesquisa.DesempenhoGeral = 5;
                // The fifth switch takes the same path as the others, with a top score of 5.
                await App.ChangeModalPage(this, new PagePesquisa04(_usuario, _pesquisa), true);
            }
        }
    }
}
