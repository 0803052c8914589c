using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiveVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PoliticaPrivacidade : PopupPage
    {
        public PoliticaPrivacidade()
        {
            InitializeComponent();
        }

        private void fecharPolitica_Clicked(object sender, EventArgs e)
        {
            PopupNavigation.Instance.PopAsync();
        }
    }
}
