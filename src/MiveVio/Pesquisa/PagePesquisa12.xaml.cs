/*
 * Records the user's suggestion text and the current time on the survey passed in, then sends it
 * through the user repository while a loading popup is shown. A successful send replaces this
 * popup with a confirmation page. A missing connection stops it before anything is sent, and a
 * failed send shows an error and leaves the popup open for another try.
 */
using System;
using System.Threading.Tasks;
using MiveVio.Core.DTOs;
using MiveVio.Repository;
using MiveVio.Shared.Entities;
using MiveVio.SharedPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Extensions;


namespace MiveVio.Pesquisa
{
    public partial class PagePesquisa12 : PopupPage
    {
        private Usuario _usuario;
        private Shared.Entities.Pesquisa _pesquisa;
        private readonly UsuarioRepository _repositorio;
        public PagePesquisa12(Usuario usuario, Shared.Entities.Pesquisa pesquisa)
        {
            InitializeComponent();
            _usuario = usuario;
            _pesquisa = pesquisa;
            _repositorio = new UsuarioRepository();
        }


        protected override bool OnBackButtonPressed()
        {
            ClosePopUps();
            // ClosePopUps is async void, so closing the popups starts without being awaited before
            // the base back handling runs.
            return base.OnBackButtonPressed();
        }

        private async void ClosePopUps()
        {
            await App.ClosePopupPages();
        }

        private async void cmdContinuar_Clicked(object sender, EventArgs e)
        {
            if (await this.NoConnectionAsync(null, true)) { return; }

            _pesquisa.CriticaSugestao = txtSugestao.Text;
            _pesquisa.DataHoraPesquisa = DateTime.Now;

            var resposta = await EnviarPesquisa();
            // Both a null response and one whose Success() is not true count as failure.
            if (resposta?.Success() != true)
            {
                await this.AlertOKAsync("Erro ao enviar pesquisa. Tente novamente");
                return;
            }

            await App.ChangeModalPage(this, new PagePesquisaRealizada(), true);
        }


        private async Task<MessageDTO> EnviarPesquisa()
        {
            var page = new PageLoading("Aguarde...\nEnviando pesquisa...");
            try
            {
                await App.NavigateModal(page, true);
                return await _repositorio.FinalizaPesquisaAsync(_pesquisa);
            }
            catch (Exception e) 
            {
                // Exceptions are handled here and turned into an error DTO, so the caller takes
                // the same path as for a rejected response.
                await e.TrataException(this);
                return MessageDTO.Error(e.Message);

            }
            finally
            {
                // Runs on success and on failure, so the loading popup is closed before the caller
                // acts on the result.
                await App.ClosePopupPage(page, true);
            }


        }
     

    }
}
