/*
 * Popup step that reads a vehicle rating from a slider snapped to whole steps, writes it into the
 * shared survey object, and opens the next modal page with the same user and survey.
 */
using System;
using MiveVio.Shared.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiveVio.Pesquisa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PagePesquisa10 : Rg.Plugins.Popup.Pages.PopupPage
    {
        private Usuario _usuario;
        private Shared.Entities.Pesquisa _pesquisa;
        /// <summary>
        /// Step size for snapping the slider; with 1, every value rounds to a whole number.
        /// </summary>
        private int stepValue = 1;


        public PagePesquisa10(Usuario usuario, Shared.Entities.Pesquisa pesquisa)
        {
            InitializeComponent();

            this._usuario = usuario;
            this._pesquisa = pesquisa;

            sliderNota.Minimum = 1;
            sliderNota.Value = 5;


        }

        protected override bool OnBackButtonPressed()
        {
            ClosePopUps();

            return base.OnBackButtonPressed();
        }

        async void ClosePopUps()
        {
            await App.ClosePopupPages();
        }

        void Value_Changed(object sender, ValueChangedEventArgs args)
        {
            // Math.Round uses banker's rounding by default, so 4.6 becomes 5 and 4.5 becomes 4.
            var newStep = Math.Round(args.NewValue / stepValue);

            sliderNota.Value = newStep * stepValue;
            lblValor.Text = sliderNota.Value.ToString();

        }

        async void cmdContinuar_Clicked(System.Object sender, System.EventArgs e)
        {
            // The cast loses nothing, since the slider value was already snapped to a whole step.
            _pesquisa.NotaVeiculo = (int)sliderNota.Value;
            await App.ChangeModalPage(this, new PagePesquisa11(_usuario, _pesquisa), true);
        }
    }
}
