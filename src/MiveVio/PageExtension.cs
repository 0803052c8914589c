/*
 * Alert and connectivity helpers, each one duplicated for ordinary pages and for Rg popup pages.
 * Every alert uses the title "Atenção" and an OK button, after each literal backslash-n pair in
 * the message is turned into a real newline.
 */
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace MiveVio
{
    public static class PageExtension
    {
        /// <summary>
        /// Does not await the alert, so the caller goes on while it is open; AlertOKAsync waits for
        /// it to be dismissed.
        /// </summary>
        public static void AlertOK(this Page page, string msg)
        {
            msg = msg.Replace(@"\n", Environment.NewLine);
            page.DisplayAlert("Atenção", msg, "OK");
        }
        public static void AlertOK(this PopupPage page, string msg)
        {
            msg = msg.Replace(@"\n", Environment.NewLine);
            page.DisplayAlert("Atenção", msg, "OK");
        }

        public static async Task AlertOKAsync(this Page page, string msg)
        {
            msg = msg.Replace(@"\n", Environment.NewLine);
            await page.DisplayAlert("Atenção", msg, "OK");
        }
        public static async Task AlertOKAsync(this PopupPage page, string msg)
        {
            msg = msg.Replace(@"\n", Environment.NewLine);
            await page.DisplayAlert("Atenção", msg, "OK");
        }

        /// <summary>
        /// Returns true unless NetworkAccess is exactly Internet, so local-only or constrained
        /// access counts as no connection. When there is no connection, the optional loading popup
        /// is closed first, then the message is shown unless showMessage is false.
        /// </summary>
        public static async Task<bool> NoConnectionAsync(this Page page, PopupPage loadingPage = null, bool showMessage = true)
        {

            var noConnection = Connectivity.NetworkAccess != NetworkAccess.Internet;
            if (loadingPage != null && noConnection)
                await App.ClosePopupPage(loadingPage, true);

            if (showMessage && noConnection)
                await page.AlertOKAsync("Sem conexão de internet. Tente novamente");

            return noConnection;
        }


        public static async Task<bool> NoConnectionAsync(this PopupPage modalPage, PopupPage loadingPage = null, bool showMessage = true)
        {

            var noConnection = Connectivity.NetworkAccess != NetworkAccess.Internet;
            if (loadingPage != null && noConnection)
                await App.ClosePopupPage(loadingPage, true);

            if (showMessage && noConnection)
                await modalPage.AlertOKAsync("Sem conexão de internet. Tente novamente");

            return noConnection;
        }
    }
}
