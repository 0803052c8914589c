/*
 * A popup page whose back button and close button both dismiss every popup page through
 * App.ClosePopupPages; the close button also clears App.Usuario first.
 */
using System;
using MiveVio.Effects;
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;

namespace MiveVio.Pesquisa
{
    public partial class PagePesquisaRealizada : PopupPage
    {
        public PagePesquisaRealizada()
        {
            this.InitializeComponent();

            // Decodes the background image at the main page's requested width instead of at full
            // resolution.
            imgBackground.DownsampleWidth = Application.Current.MainPage.WidthRequest;
        }

        protected override bool OnBackButtonPressed()
        {
            // Not awaited, so the base handler returns before the popups finish closing.
            ClosePopUps();

            return base.OnBackButtonPressed();
        }

        #region Private Methods

        private async void ClosePopUps()
        {
            await App.ClosePopupPages();           
        }

        #endregion Private Methods

        async void cmdFecharPesquisa_Clicked(object sender, EventArgs e)
        {

            App.Usuario = null;

            await App.ClosePopupPages();
        }
    }
}
