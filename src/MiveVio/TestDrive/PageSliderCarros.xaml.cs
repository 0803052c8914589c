/*
 * Shows a carousel of eight fixed car images, reordered so the image at the given index is shown
 * first. The left and right arrow images are shown or hidden as the selected position changes. The
 * constructor must build the image list before the carousel items, because the item list is
 * projected from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CarouselView.FormsPlugin.Abstractions;
using MiveVio.Binders;
using MiveVio.Widgets;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiveVio.TestDrive
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageSliderCarros : ContentPage
    {
        /// <summary>
        /// File names in display order, set once in the constructor; its count fixes the last
        /// carousel index used by the arrow logic.
        /// </summary>
        readonly List<string> lstImages;

        public PageSliderCarros(int position)
        {
            InitializeComponent();

            // Must run before CriaListaDeViews, which reads this field.
            lstImages = CriaListaDeImagens(position);

            this.carouselView.ItemsSource = CriaListaDeViews();
            this.carouselView.ItemTemplate = new CarouselTemplateSelector();
            this.carouselView.Position = 0;
            this.carouselView.PositionSelected += this.carouselView_PositionSelected;
        }

        public void carouselView_PositionSelected(object sender, EventArgs e)
        {
            this.imgEsquerda.IsVisible = this.carouselView.Position != 0;

            // With eight images the right arrow is hidden only at position 7.
            this.imgDireita.IsVisible = this.carouselView.Position != this.lstImages.Count - 1;
        }

        private List<string> CriaListaDeImagens(int position)
        {
            var lstImages = new List<string>() { "img_cityHB.jpg", "img_city.jpg", "img_hrv.jpg", "img_zrv.jpg", "img_civic.jpg", "img_accord.jpg", "img_crv.jpg", "img_typer.jpg"};

            // Example: position 3 moves "img_zrv.jpg" to index 0 and the rest keep their relative
            // order; an index outside 0 to 7 throws ArgumentOutOfRangeException.
            var primeiro = lstImages[position];
            lstImages.RemoveAt(position);
            lstImages.Insert(0, primeiro);

            return lstImages;
        }

        private List<CarroLornerenBind> CriaListaDeViews()
        {
            return lstImages.Select(x =>
              new CarroLornerenBind
              {
                  Tipo = 1,
                  Image = ImageSource.FromFile(x)
              }).ToList();
        }
    }
}
