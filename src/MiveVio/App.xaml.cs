/*
 * Sets up the app with a navigation stack rooted at PagePrincipal and keeps session state in
 * static properties that any page can read, such as the current Usuario. It also offers static
 * helpers for popup pages shown through Rg.Plugins.Popup's PopupNavigation.
 * NavigateToMainPageAndShowModal chains these helpers in order: it closes every popup, returns to
 * the root page and then pushes the given popup over it.
 */
using System.Linq;
using System.Threading.Tasks;
using MiveVio.Shared.Entities;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiveVio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        #region Propriedades

        public static Usuario Usuario { get; set; }

        public static bool UserCancelLogin { get; set; }

        public static bool Iphone4 { get; set; }

        public static bool Iphone_5x { get; set; }

        #endregion Propriedades

        public App()
        {
            InitializeComponent();

            MainPage = new NavigationPage(new PagePrincipal());
        }

        #region Navegação

        public static async Task NavigateModal(PopupPage page, bool animate = true)
        {
            await PopupNavigation.Instance.PushAsync(page, animate);
        }

        public static async Task ClosePopupPage(PopupPage page, bool animate = true)
        {
            // Removing the page only while it is still on the popup stack means that closing a
            // page twice, or closing one that was never shown, does nothing.
            if (PopupNavigation.Instance.PopupStack.Contains(page))
                await PopupNavigation.Instance.RemovePageAsync(page, animate);
        }

        public static async Task ClosePopupPages()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                await PopupNavigation.Instance.PopAllAsync();
        }

        public static async Task ChangeModalPage(PopupPage oldPage, PopupPage newPage, bool animate)
        {
            // The new popup is pushed before the old one is removed, so a popup stays on screen
            // for the whole swap.
            await NavigateModal(newPage, animate);
            await ClosePopupPage(oldPage, animate);
        }

        public async Task NavigateToMainPageAndShowModal(PopupPage page)
        {
            await ClosePopupPages();
            await MainPage.Navigation.PopToRootAsync();
            await NavigateModal(page);
        }

        #endregion Navegação
    }
}
