/*
 * Popup that starts a test drive survey for a user. On the button tap it first checks for a
 * connection. It then shows a loading popup and posts the user and survey through the repository.
 * On success it replaces itself with the survey start page; otherwise it shows an alert. The
 * loading popup is closed in the finally block on every path after it opens. The two fields keep
 * the constructor arguments for both the request and the next page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using MiveVio.Shared.Entities;
using MiveVio.SharedPages;
using Rg.Plugins.Popup.Pages;
using MiveVio.Repository;

namespace MiveVio.TestDrive
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageTestDriveStart : PopupPage
    {
        private Usuario _usuario;
        private Shared.Entities.Pesquisa _pesquisa;

        public PageTestDriveStart(Usuario usuario, Shared.Entities.Pesquisa pesquisa)
        {
            InitializeComponent();

            _usuario = usuario;
            _pesquisa = pesquisa;

            // Limits the background image's decoded width to the main page's requested width.
            imgBackground.DownsampleWidth = Application.Current.MainPage.WidthRequest;
        }

        private async void cmdIniciarTestDrive_Click(object sender, EventArgs e)
        {
            // se não tiver conexão, então não vamos iniciar a pesquisa
            if (await this.NoConnectionAsync(null, true))
            {
                // Returning here happens before the loading popup opens, so there is nothing to
                // close.
                return;
            }

            var loadingPage = new PageLoading("Aguarde...");

            try
            {
                await App.NavigateModal(loadingPage, true);
                var resposta = await new UsuarioRepository().SendPost1Async(_usuario, _pesquisa);

                // On failure the user stays on this popup and can tap again.
                if (resposta.Success())
                {
                    await App.ChangeModalPage(this, new PageIniciaPesquisa(_usuario, _pesquisa), true);
                }
                else
                {
                    await DisplayAlert("Atenção", "Erro ao enviar pesquisa. Tente novamente", "OK");
                }
            }
            catch (Exception ex)
            {
                // Any exception from navigation or the request is passed to the TrataException
                // extension along with this page.
                await ex.TrataException(this);
            }
            finally
            {
                await App.ClosePopupPage(loadingPage, true);
            }
        }
    }
}
