/*
 * Shows a popup with a loading indicator, waits about one second, hides the indicator and opens
 * the next modal page: seller data when no survey was given, otherwise the first survey page. The
 * back button closes popup pages too.
 */
using MiveVio.Shared.Entities;
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiveVio.Pesquisa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageBackground : PopupPage
    {
        private readonly Usuario _usuario;
        private readonly MiveVio.Shared.Entities.Pesquisa _pesquisa;

        public PageBackground(Usuario usuario, Shared.Entities.Pesquisa pesquisa = null)
        {
            InitializeComponent();
            _usuario = usuario;
            _pesquisa = pesquisa;
            imgBackground.DownsampleWidth = App.Current.MainPage.WidthRequest;
        }

        protected override async void OnAppearing()
        {
            // base.OnAppearing runs only after the delay and the navigation call have completed.
            await Aguarde();
            base.OnAppearing();
        }

        async Task Aguarde()
        {
            await Task.Delay(1000);
            loadingIndicator.IsVisible = false;
            if (_pesquisa == null)
                await App.NavigateModal(new PageDadosVendedor(_usuario), false);
            else
                await App.NavigateModal(new PagePesquisa00(_usuario, _pesquisa), false);
        }

        protected override bool OnBackButtonPressed()
        {
            // ClosePopUps is async void, so closing starts without being awaited and the base back
            // handling runs at once.
            ClosePopUps();

            return base.OnBackButtonPressed();
        }

        async void ClosePopUps()
        {
            await App.ClosePopupPages();
        }
    }
}
