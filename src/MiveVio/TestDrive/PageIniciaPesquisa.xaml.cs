/*
 * Shows a popup that holds the user and survey passed to it and, when its start button is clicked,
 * hands both to a new PageBackground through App.ChangeModalPage in place of itself.
 */
using MiveVio.Pesquisa;
using MiveVio.Shared.Entities;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms.Xaml;

namespace MiveVio.TestDrive
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageIniciaPesquisa : PopupPage
    {
        private readonly Usuario _usuario;
        private Shared.Entities.Pesquisa _pesquisa;

        public PageIniciaPesquisa(Usuario usuario, Shared.Entities.Pesquisa pesquisa)
        {
            InitializeComponent();
            // Decodes the background image no wider than the main page's requested width.
            imgBackground.DownsampleWidth = Xamarin.Forms.Application.Current.MainPage.WidthRequest;
            _usuario = usuario;
            _pesquisa = pesquisa;
        }
        
        private async void cmdIniciarPesquisa_Click(object sender, EventArgs e)
        {
            await App.ChangeModalPage(this, new PageBackground(_usuario, _pesquisa), false);
        }
    }
}
