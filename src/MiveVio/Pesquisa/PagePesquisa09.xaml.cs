using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using MiveVio.Shared.Entities;

namespace MiveVio.Pesquisa
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PagePesquisa09 : Rg.Plugins.Popup.Pages.PopupPage
	{
        private Usuario _usuario;
        private Shared.Entities.Pesquisa _pesquisa;

        public PagePesquisa09(Usuario usuario, Shared.Entities.Pesquisa pesquisa)
		{
			InitializeComponent ();

            //bind do usuario e pesquisa
            _usuario = usuario;
            _pesquisa = pesquisa;
        }

        protected override bool OnBackButtonPressed()
        {
            // The close is started but not awaited, so the base handler runs before the popups
            // finish closing.
            this.ClosePopUps();
            return base.OnBackButtonPressed();
        }

        #region ========== Metodos ==========

        /// <summary>
        /// Because this is async void, callers cannot await it or catch its exceptions.
        /// </summary>
        private async void ClosePopUps()
        {
            await App.ClosePopupPages();
        }
        #endregion

        /// <summary>
        /// The five handlers differ only in the value stored, 1 to 5, which records the chosen
        /// option in RecursosTecnologicos.
        /// </summary>
        private async void swtResposta1_Toggled(object sender, ToggledEventArgs args)
        {
            //verifica se está selecionado
            if (args.Value)
            {
                // The pause runs before the answer is stored and the page changes, so the switch
                // is seen turning on first. Switching off is ignored and leaves any earlier answer
                // in place.
                await Task.Delay(500);

                //pesquisa guarda a resposta selecionada
                _pesquisa.RecursosTecnologicos = 1;

                //navega até a próxima página + passa os dados do usuário
                await App.ChangeModalPage(this, new PagePesquisa10(_usuario, _pesquisa), true);
            }
        }

        private async void swtResposta2_Toggled(object sender, ToggledEventArgs args)
        {
            //verifica se está selecionado
            if (args.Value)
            {
                await Task.Delay(500);

                //pesquisa guarda a resposta selecionada
                _pesquisa.RecursosTecnologicos = 2;

                //navega até a próxima página + passa os dados do usuário
                await App.ChangeModalPage(this, new PagePesquisa10(_usuario, _pesquisa), true);
            }
        }

        private async void swtResposta3_Toggled(object sender, ToggledEventArgs args)
        {
            //verifica se está selecionado
            if (args.Value)
            {
                await Task.Delay(500);

                //pesquisa guarda a resposta selecionada
                _pesquisa.RecursosTecnologicos = 3;

                //navega até a próxima página + passa os dados do usuário
                await App.ChangeModalPage(this, new PagePesquisa10(_usuario, _pesquisa), true);
            }
        }

        private async void swtResposta4_Toggled(object sender, ToggledEventArgs args)
        {
            //verifica se está selecionado
            if (args.Value)
            {
                await Task.Delay(500);

                //pesquisa guarda a resposta selecionada
                _pesquisa.RecursosTecnologicos = 4;

                //navega até a próxima página + passa os dados do usuário
                await App.ChangeModalPage(this, new PagePesquisa10(_usuario, _pesquisa), true);
            }
        }

        private async void swtResposta5_Toggled(object sender, ToggledEventArgs args)
        {
            //verifica se está selecionado
            if (args.Value)
            {
                await Task.Delay(500);

                //pesquisa guarda a resposta selecionada
                _pesquisa.RecursosTecnologicos = 5;

                //navega até a próxima página + passa os dados do usuário
                await App.ChangeModalPage(this, new PagePesquisa10(_usuario, _pesquisa), true);
            }
        }
    }
}
