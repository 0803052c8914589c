/*
 * Survey step page that asks one question with four switch answers and keeps at most one switched
 * on. On continue, it stores the chosen answer's number (1–4) in the survey object and opens
 * PagePesquisa03 with the same user and survey. If no answer is chosen, it shows an alert instead.
 */
using MiveVio.Shared.Entities;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiveVio.Pesquisa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PagePesquisa02
    {
        /// <summary>
        /// Set by the constructor and passed on unchanged to the next page.
        /// </summary>
        private Usuario _usuario;
        private Shared.Entities.Pesquisa _pesquisa;

        public PagePesquisa02(Usuario usuario, Shared.Entities.Pesquisa pesquisa)
        {
            InitializeComponent();
            _usuario = usuario;
            _pesquisa = pesquisa;
            // Spacing and margins are set only when App.Iphone4 or App.Iphone_5x is set; other
            // devices keep the XAML values.
            if (App.Iphone4)
            {
                gridRespostas.RowSpacing = 5;
                lblPergunta.Margin = new Thickness(0, 15);
            }
            else if (App.Iphone_5x)
            {
                gridRespostas.RowSpacing = 7;
                lblPergunta.Margin = new Thickness(0, 17);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // ClosePopUps is async void, so the base back handling runs without waiting for the
            // popups to close.
            ClosePopUps();

            return base.OnBackButtonPressed();
        }

        private async void ClosePopUps()
        {
            await App.ClosePopupPages();
        }

        private void swtResposta1_Toggled(object sender, ToggledEventArgs args)
        {
            // Only switching on is handled. Turning the other switches off fires their handlers
            // with Value false, and they return here, so the handlers do not call each other in a
            // loop.
            if (!args.Value)
                return;

            swtResposta2.IsToggled = false;
            swtResposta3.IsToggled = false;
            swtResposta4.IsToggled = false;
        }

        private void swtResposta2_Toggled(object sender, ToggledEventArgs args)
        {
            if (!args.Value)
                return;

            swtResposta1.IsToggled = false;
            swtResposta3.IsToggled = false;
            swtResposta4.IsToggled = false;
        }

        private void swtResposta3_Toggled(object sender, ToggledEventArgs args)
        {
            if (!args.Value)
                return;

            swtResposta1.IsToggled = false;
            swtResposta2.IsToggled = false;
            swtResposta4.IsToggled = false;
        }

        private void swtResposta4_Toggled(object sender, ToggledEventArgs args)
        {
            if (!args.Value)
                return;

            swtResposta1.IsToggled = false;
            swtResposta2.IsToggled = false;
            swtResposta3.IsToggled = false;
        }

        private async void cmdContinuar_Clicked(object sender, System.EventArgs e)
        {
            // With nothing selected, the alert is shown and the survey is left untouched.
            if (!swtResposta1.IsToggled && !swtResposta2.IsToggled && !swtResposta3.IsToggled && !swtResposta4.IsToggled)
            {
                this.AlertOK("Nenhuma opção selecionada");
                return;
            }

            // Switches are checked in order 1 to 4, so the first one on wins; for example, with
            // only switch 3 on, the value stored is 3.
            if (swtResposta1.IsToggled)
                _pesquisa.MotivoInteresseTestDrive = 1;
            else if (swtResposta2.IsToggled)
                _pesquisa.MotivoInteresseTestDrive = 2;
            else if (swtResposta3.IsToggled)
                _pesquisa.MotivoInteresseTestDrive = 3;
            else if (swtResposta4.IsToggled)
                _pesquisa.MotivoInteresseTestDrive = 4;

            await App.ChangeModalPage(this, new PagePesquisa03(_usuario, _pesquisa), true);
        }
    }
}
