/*
 * Shows a map with one pin per dealership from the list the page is given. On first appearance it
 * shows a loading popup, builds the map on a worker task, then adds pins. When location use is
 * allowed it reads the current position, stores each dealer's distance in km on its DTO and zooms
 * to the nearest one. A non-null mapa marks setup as done, and changes to the views are posted to
 * the main thread.
 */
using MiveVio.Core.DTOs;
using MiveVio.SharedPages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;
using Map = Xamarin.Forms.Maps.Map;

namespace MiveVio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageConcessionarias : ContentPage
    {
        PageLoading pageLoading;
        bool _gpsLiberado;
        Map mapa;
        protected List<ConcessionariaDTO> lstLocais;

        /// <summary>
        /// A null list shows the alert here and leaves pageLoading null; OnAppearing then skips the
        /// popup and no pins are added.
        /// </summary>
        public PageConcessionarias(List<ConcessionariaDTO> lst, bool gpsLiberado)
        {
            InitializeComponent();

            _gpsLiberado = gpsLiberado;
            lstLocais = lst;

            if (lstLocais != null)
            {
                if (gpsLiberado)
                    pageLoading = new PageLoading("Recuperando sua posição atual...");
                else
                    pageLoading = new PageLoading("Aguarde...");
            }
            else
                this.AlertOK("Não foi possível encontrar as concessionárias. \nVerifique sua conexão de dados e tente novamente");
        }
        protected override async void OnAppearing()
        {
            // Setup runs once; later appearances neither rebuild the map nor duplicate pins.
            if (mapa != null)
            {
                base.OnAppearing();
                return;
            }

            try
            {
                if (lstLocais != null)
                    await App.NavigateModal(pageLoading, true);


                await Task.Run(() => { AdicionarMapa(); });


                await LoadMap();
            }
            catch (Exception ex)
            {
                await ex.TrataException(this);
            }
            finally
            {
                // Popups are closed after success and after a handled exception alike.
                await App.ClosePopupPages();
            }

            base.OnAppearing();
        }

        void AdicionarMapa()
        {
            var center = new Position(-12.192314, -53.841813);
            mapa = new Map(
                MapSpan.FromCenterAndRadius(center, Distance.FromMiles(1600))) { IsShowingUser = _gpsLiberado };


            var img = new Image
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Source = ImageSource.FromFile("concessionaria_header.png"),
            };

            // Both views share grid cell 0,0; the image is added second, so it is drawn over the
            // map's top edge. The grid additions run on the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                grdMap.Children.Add(mapa, 0, 0);
                grdMap.Children.Add(img, 0, 0);
            });
        }

        async Task LoadMap()
        {
            if (_gpsLiberado)
            {
                var posicaoAtual = await RecuperaPosicaoAtual();
                if (posicaoAtual == null)
                {
                    await App.ClosePopupPages();
                    await AdicionaConcessionarias();
                    await this.AlertOKAsync("Não foi possível capturar sua posição atual");

                }
                else
                {
                    await App.ClosePopupPages();
                    // AdicionaConcessionarias must store the distances before
                    // MoveMapaParaLocalMaisProximo picks the smallest one.
                    await AdicionaConcessionarias(posicaoAtual);
                    await MoveMapaParaLocalMaisProximo(posicaoAtual);
                }
            }
            else
                await AdicionaConcessionarias();
        }

        async Task AdicionaConcessionarias(Location posicaoAtual = null)
        {
            if (lstLocais == null)
                return;

            await Task.Run(() =>
            {
                mapa.BatchBegin();
                foreach (var loc in lstLocais)
                {
                    // Distances are written onto the DTOs themselves, which is where
                    // FindNearestPoint later reads them.
                    if (posicaoAtual != null)
                        loc.KmFromPosition = CalculeDistance(posicaoAtual.Latitude, posicaoAtual.Longitude, loc.Lat, loc.Lng);

                    var local = new Pin
                    {
                        Label = loc.Nome,
                        Address = ToTitleCase(loc.Endereco) + " " + loc.Fone,
                        Position = new Position(loc.Lat, loc.Lng),
                    };

                    Device.BeginInvokeOnMainThread(() => { mapa.Pins.Add(local); });
                }
                mapa.BatchCommit();
            });
        }
        /// <summary>
        /// Lowercases the string and capitalizes each word start. It then lowercases the
        /// connectives de, da, do, dos and das after whitespace, and 's or 't. Example: "RUA DA
        /// SILVA" gives "Rua Da Silva", then "Rua da Silva"; "JOE'S" gives "Joe'S", then "Joe's".
        /// </summary>
        string ToTitleCase(string s)
        {
            var r = new Regex(@"\b(\w)");
            s = s.ToLower();
            s = r.Replace(s, m => m.Value.ToUpper());
            return Regex.Replace(s, @"(\s(de|da|do|dos|das)|\'[st])\b", m => m.Value.ToLower(), RegexOptions.IgnoreCase);
        }

        async Task<Location> RecuperaPosicaoAtual()
        {
            try
            {
                return await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium));
            }
            catch { return null; }
        }

        async Task MoveMapaParaLocalMaisProximo(Location p)
        {
            if (lstLocais == null)
                return;

            //Move o mapa para minha posição atual
            var myPosition = new Position(p.Latitude, p.Longitude);
            var localMaisProximo = FindNearestPoint();

            await Task.Run(() =>
            {
                // Centers on the user with a 0.02-degree span; the move to the dealer, if there is
                // one, is queued after it and replaces that view.
                Device.BeginInvokeOnMainThread(() => { mapa.MoveToRegion(new MapSpan(myPosition, 0.02, 0.02)); });

                //Move o mapa para o mais próximo
                if (localMaisProximo != null)
                {

                    var pontoConcessionaria = new Position(localMaisProximo.Lat, localMaisProximo.Lng);

                    // The view is centered on the dealer with a radius of its distance plus 0.5
                    // km, so the user's spot also fits; a dealer 3.2 km away gives a 3.7 km
                    // radius.
                    Device.BeginInvokeOnMainThread(() => { mapa.MoveToRegion(MapSpan.FromCenterAndRadius(pontoConcessionaria, Distance.FromKilometers(localMaisProximo.KmFromPosition + .5))); });
                }
            });
        }

        ConcessionariaDTO FindNearestPoint()
        {
            return lstLocais.OrderBy(x => x.KmFromPosition).ToList().FirstOrDefault();
        }

        /// <summary>
        /// Uses the spherical law of cosines: the central angle in degrees times 60 gives nautical
        /// miles, times 1.1515 gives statute miles, and times 1.609344 gives kilometers. Example:
        /// two points one degree of latitude apart on the same meridian give 60 × 1.1515 × 1.609344
        /// ≈ 111.2 km.
        /// </summary>
        double CalculeDistance(double lat1, double lng1, double lat2, double lng2)
        {
            var theta = lng1 - lng2;
            double dist = Math.Sin(deg2rad(lat1)) * Math.Sin(deg2rad(lat2)) + Math.Cos(deg2rad(lat1)) * Math.Cos(deg2rad(lat2)) * Math.Cos(deg2rad(theta));
            dist = Math.Acos(dist);
            dist = rad2deg(dist);
            dist = dist * 60 * 1.1515;
            dist = dist * 1.609344;

            return dist;
        }
        double deg2rad(double deg) => deg * Math.PI / 180.0;
        double rad2deg(double rad) => rad / Math.PI * 180.0;
    }
}
