/*
 * Popup survey step that takes a yes/no answer through two switches, then passes the same user and
 * survey objects on to PagePesquisa02. The switches mirror each other, so once either is touched
 * exactly one is on.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiveVio.Pesquisa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PagePesquisa01 : Rg.Plugins.Popup.Pages.PopupPage
    {
        private Shared.Entities.Usuario _usuario = null;
        private Shared.Entities.Pesquisa _pesquisa = null;

        public PagePesquisa01(Shared.Entities.Usuario usuario, Shared.Entities.Pesquisa pesquisa)
        {
            InitializeComponent();
            _usuario = usuario;
            _pesquisa = pesquisa; 
        }

        protected override bool OnBackButtonPressed()
        {
            // The close is started without being awaited, so the base back handling runs at once.
            ClosePopUps();
            return base.OnBackButtonPressed();
        }

        private async void ClosePopUps()
        {
            await App.ClosePopupPages();
        }

        private void swtSim_Toggled(object sender, ToggledEventArgs e)
        {
            // Setting the other switch raises its Toggled handler, which writes back this same
            // value, so the mirroring stops after one round.
            swtNao.IsToggled = !swtSim.IsToggled;
        }

        private void swtNao_Toggled(object sender, ToggledEventArgs e)
        {
            swtSim.IsToggled = !swtNao.IsToggled;
        }

        private async void cmdContinuar_Clicked(object sender, EventArgs e)
        {

            // Only reachable before either switch has been turned on.
            if (!swtSim.IsToggled && !swtNao.IsToggled)
            {
                this.AlertOK("Nenhuma opção selecionada");

            }
            else
            {

                // Here "yes" off implies "no" on, so false records no.
                _pesquisa.ConheciaVeiculo = swtSim.IsToggled;
                await App.ChangeModalPage(this, new PagePesquisa02(_usuario, _pesquisa), true);
            }

        }
    }
}
