/*
 * Runs one popup step of a survey, in which five switches each stand for an answer from 1 to 5.
 * Switching one on waits half a second, writes that number into the survey's EspacoInterno and
 * swaps this page for PagePesquisa08 through App.ChangeModalPage. The same user and survey objects
 * are passed on, so later steps build on them. The back button closes the popups through App
 * before the base handling runs.
 */
using MiveVio.Shared.Entities;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiveVio.Pesquisa
{    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PagePesquisa07 : Rg.Plugins.Popup.Pages.PopupPage
    {
        private Usuario _usuario;
        /// <summary>
        /// This page sets only EspacoInterno on the survey.
        /// </summary>
        private MiveVio.Shared.Entities.Pesquisa _pesquisa;
        public PagePesquisa07(Usuario usuario, MiveVio.Shared.Entities.Pesquisa pesquisa)
        {
            InitializeComponent();
            _usuario = usuario;
            _pesquisa = pesquisa;
        }

        /// <summary>
        /// Método para sobrescrever o botão 'back'
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // ClosePopUps is async void, so the base call below runs without waiting for the
            // popups to close.
            ClosePopUps();
            return base.OnBackButtonPressed();
        }

        private async void ClosePopUps()
        {
            await App.ClosePopupPages();
        }

        /// <summary>
        /// Only switching on counts here; switching off leaves the stored answer as it was.
        /// </summary>
        private async void swtResposta1_Toggled(object sender, ToggledEventArgs args)
        {
            if (args.Value)
            {
                // The wait comes before the answer is stored, so for half a second the survey
                // keeps its previous value.
                await Task.Delay(500);
                _pesquisa.EspacoInterno = 1;
                // The next page gets the same survey object that was just set.
                await App.ChangeModalPage(this, new PagePesquisa08(_usuario, _pesquisa), true);
            }
        }
        private async void swtResposta2_Toggled(object sender, ToggledEventArgs args)
        {
            if (args.Value)
            {
                await Task.Delay(500);
                _pesquisa.EspacoInterno = 2;
                await App.ChangeModalPage(this, new PagePesquisa08(_usuario, _pesquisa), true);
            }
        }
        private async void swtResposta3_Toggled(object sender, ToggledEventArgs args)
        {
            if (args.Value)
            {
                await Task.Delay(500);
                _pesquisa.EspacoInterno = 3;
                await App.ChangeModalPage(this, new PagePesquisa08(_usuario, _pesquisa), true);
            }
        }
        private async void swtResposta4_Toggled(object sender, ToggledEventArgs args)
        {
            if (args.Value)
            {
                await Task.Delay(500);
                _pesquisa.EspacoInterno = 4;
                await App.ChangeModalPage(this, new PagePesquisa08(_usuario, _pesquisa), true);
            }
        }
        /// <summary>
        /// Same steps as the handlers above, with 5 as the answer.
        /// </summary>
        private async void swtResposta5_Toggled(object sender, ToggledEventArgs args)
        {
            if (args.Value)
            {
                await Task.Delay(500);
                _pesquisa.EspacoInterno = 5;
                await App.ChangeModalPage(this, new PagePesquisa08(_usuario, _pesquisa), true);
            }
        }
    }
}
