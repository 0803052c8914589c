/*
 * Popup page that pops itself off the popup stack when its close button is clicked, and exposes a
 * task that completes once the page disappears, so callers can await dismissal.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiveVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PoliticaPrivacidade : PopupPage
    {
        private readonly TaskCompletionSource<bool> pageClosed = new TaskCompletionSource<bool>();

        public Task PageClosedTask => pageClosed.Task;

        public PoliticaPrivacidade()
        {
            InitializeComponent();
        }

        private void fecharPolitica_Clicked(object sender, EventArgs e)
        {
            PopupNavigation.Instance.PopAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // TrySetResult tolerates OnDisappearing running again; a second SetResult would throw.
            pageClosed.TrySetResult(true);
        }
    }
}
