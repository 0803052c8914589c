/*
 * Acts as the main menu. One button opens the car slider at position 0. The other asks for
 * location permission, loads the dealer list and opens the dealers page with both results.
 */
using System;
using System.Collections.Generic;
using MiveVio.Core.DTOs;
using MiveVio.Repository;
using MiveVio.TestDrive;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiveVio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PagePrincipal : ContentPage
    {
        public PagePrincipal()
        {
            InitializeComponent();
        }

        private async void cmdTestDrive_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new PageSliderCarros(0));
        }

        private async void cmdConcessionarias_Clicked(object sender, EventArgs e)
        {
            // The permission prompt is answered before the list loads. Only Granted passes true,
            // so Denied, Restricted and Unknown all open the page without location.
            var permissao = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();

            List<ConcessionariaDTO> lista = null;
            try
            {
                lista = await new ConcessionariaRepository().List();
            }
            catch (Exception)
            {
                // lista nula: a própria página avisa que não encontrou as concessionárias
            }

            await Navigation.PushAsync(new PageConcessionarias(lista, permissao == PermissionStatus.Granted));
        }
    }
}
