/*
 * Car view whose button starts the test drive, asking for login first. If App.Usuario is missing
 * or the last login is more than 30 minutes old, it shows PageCadastro modally and goes on only if
 * a user is set once that page disappears.
 */
using MiveVio.Services;
using MiveVio.Util;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiveVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewCarroLorneren : ContentView
    {
        public ViewCarroLorneren()
        {
            InitializeComponent();
            imgCarro.DownsampleWidth = (int)Application.Current.MainPage.Width;
            imgCarro.DownsampleHeight = (int)Application.Current.MainPage.HeightRequest;
        }

        protected async void cmdIniciarTD_Clicked(object sender, EventArgs e)
        {
            // An unset login time defaults to DateTime.MinValue, so the gap is huge and login is
            // forced.
            double minutesAfterLastLogin = (DateTime.UtcNow - Settings.DataHoraUltimoLogin).TotalMinutes;

            if (App.Usuario == null || minutesAfterLastLogin > 30)
            {
                var loginPage = new PageCadastro();
                loginPage.Disappearing += Login_Disappearing;
                await App.NavigateModal(loginPage);
            }
            else
            {
                AbreTD();
            }
        }

        private void Login_Disappearing(object sender, EventArgs e)
        {
            if(App.Usuario != null)
            {
                AbreTD();
            }
        }

        private async void AbreTD()
        {
            // Expects this view to sit three parents below a ContentPage; otherwise the cast
            // throws.
            await TestDriveNavigationService.Start((ContentPage)Parent.Parent.Parent);
        }
    }
}
