/*
 * A popup page that shows a waiting message in lblMensagem, which defaults to "Aguarde...".
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace MiveVio.SharedPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageLoading : PopupPage
    {
        public PageLoading(string mensagem = "Aguarde...")
        {
            InitializeComponent();

            lblMensagem.Text = mensagem;
        }
    }
}
