/*
 * Decides where the test-drive flow starts for the current user. TestDriveNavigationService.Start
 * asks StatusTestDriveService for a status, the refreshed user and an error message, then either
 * shows an alert or opens the matching modal page over the main page. The status comes from
 * reloading the user from the API behind a loading popup and inspecting that user's surveys.
 */
using MiveVio.Entities;
using MiveVio.Repository;
using MiveVio.Shared.Entities;
using MiveVio.SharedPages;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace MiveVio.Services
{
    public static class TestDriveNavigationService
    {
        public static async Task Start(Xamarin.Forms.ContentPage page)
        {
            var service = new StatusTestDriveService();
            var result = await service.StatusAtualTestDrive();
            var status = result.Item1;
            var usuario = result.Item2;
            var msg = result.Item3;

            if (status == StatusTestDriveService.Status.NaoCadastrado)
                await page.AlertOKAsync("Só é possível fazer o test drive após o cadastro");
            else if (status == StatusTestDriveService.Status.ErroInternet)
                await page.AlertOKAsync("Erro ao localizar usuário. \n\nVerifique sua conexão de dados e tente novamente.");
            else if (status == StatusTestDriveService.Status.ErroInesperado)
                await page.AlertOKAsync("Erro inesperado:  \n\n\n\n" + msg);
            else if(status == StatusTestDriveService.Status.TestDriveRealizadoSemPesquisa)
            {
                // A seller was recorded but the survey is not finished, so the survey start page
                // resumes the current survey.
                await ((App)App.Current).NavigateToMainPageAndShowModal(new TestDrive.PageIniciaPesquisa(usuario, usuario.LerPesquisaAtual()));
            }
            else if (status == StatusTestDriveService.Status.TestDriveRealizado)
            {
                await ((App)App.Current).NavigateToMainPageAndShowModal(new Pesquisa.PagePesquisaRealizada());
            }
            else
            {
                // Reached for TestDriveLiberado. PageBackground gets no survey and therefore opens
                // the seller-data page next.
                await ((App)App.Current).NavigateToMainPageAndShowModal(new Pesquisa.PageBackground(usuario));
            }
        }
    }

    public class StatusTestDriveService
    {
        private readonly TipoVeiculo? _tipoVeiculo;
        /// <summary>
        /// Without a vehicle type the completed-survey check is skipped, as with the instance that
        /// Start creates.
        /// </summary>
        public StatusTestDriveService(TipoVeiculo? tipo = null)
        {
            _tipoVeiculo = tipo;
            repositorio = new UsuarioRepository();
        }
        public enum Status { NaoCadastrado, TestDriveLiberado, TestDriveRealizadoSemPesquisa, TestDriveRealizado, ErroInternet, ErroInesperado}
        private readonly UsuarioRepository repositorio;
        public async Task<Tuple<Status, Usuario, string>> StatusAtualTestDrive()
        {
            Usuario usuario = null;

            if (App.Usuario == null)
                return Tuple.Create(Status.NaoCadastrado, usuario, "");


            var loadingPage = new PageLoading("Aguarde...");
            try
            {
                await App.NavigateModal(loadingPage, true);
                usuario = await repositorio.GetUsuarioPorCPF(App.Usuario.Id);
            }
            catch (Exception ex)
            {
                // Connection failures and timeouts are told apart from other errors only by the
                // text of the exception message.
                if (ex.Message.Contains("An error occurred while sending the request") || ex.Message.Contains("task was canceled"))
                    return Tuple.Create(Status.ErroInternet, usuario, "");

                return Tuple.Create(Status.ErroInesperado, usuario, ex.Message);
            }
            finally
            {
                // The loading popup closes on every path, including the early returns inside
                // catch.
                await App.ClosePopupPage(loadingPage, true);
            }

            if (usuario == null)
                return Tuple.Create(Status.NaoCadastrado, usuario, "Usuário não encontrado");

            // A survey counts as done when it has a completion time and its type matches the
            // requested one.
            if (_tipoVeiculo.HasValue && usuario.Pesquisas.Any(x => x.DataHoraPesquisa.HasValue && x.TipoVeiculo == _tipoVeiculo))
                return Tuple.Create(Status.TestDriveRealizado, usuario, "");


            var pes = usuario.LerPesquisaAtual();

            if (pes == null)
            {
                // With no current survey, an empty one for this user is appended in memory so the
                // seller check has a survey to read.
                usuario.Pesquisas.Add(new Shared.Entities.Pesquisa() { UsuarioId = usuario.Id });
                pes = usuario.Pesquisas.Last();
            }

            // An empty seller CPF means the seller step has not happened yet.
            if (string.IsNullOrEmpty(pes.CPFVendedor))
                return Tuple.Create(Status.TestDriveLiberado, usuario, "");
            else
                return Tuple.Create(Status.TestDriveRealizadoSemPesquisa, usuario, "");

        }
    }

}
