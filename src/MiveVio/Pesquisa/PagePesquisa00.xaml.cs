/*
 * Popup page that collects the current vehicle's brand, model and year, writes them onto the
 * shared survey object and then opens PagePesquisa01 with the same user and survey. Choosing a
 * brand fills the model picker from Constants.ListaModelos, except for keys 13 and 14, which hide
 * the model picker. The continue handler validates the inputs in order and stops at the first
 * failing check with an alert.
 */
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Linq;
using MiveVio.Shared.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MiveVio.Util;

namespace MiveVio.Pesquisa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PagePesquisa00 : PopupPage
    {
        private Shared.Entities.Usuario _usuario;
        private Shared.Entities.Pesquisa _pesquisa;
        private readonly List<KeyValuePair<int, string>> _listaMarcas;
        private List<string> _listaModelos;

        public PagePesquisa00(Shared.Entities.Usuario usuario, Shared.Entities.Pesquisa pesquisa)
        {
            InitializeComponent();

            _usuario = usuario;
            _pesquisa = pesquisa;

            // Materialized to a list so a brand key can be read by the brand picker's selected
            // index, which assumes the picker lists brands in this same order.
            _listaMarcas = Constants.ListaMarcas.ToList();

            txtAno.MaxLength(4);

            if (Device.RuntimePlatform == Device.Android)
            {
                txtAno.HeightRequest += 10;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Popups are closed without waiting before the base back handling runs.
            ClosePopUps();
            return base.OnBackButtonPressed();
        }

        private async void ClosePopUps()
        {
            await App.ClosePopupPages();
        }

        protected void pickerMarca_SelectedIndexChanged(object sender, EventArgs e)
        {
            var marcaSelecionada = _listaMarcas[pickerMarca.SelectedIndex].Key;

            // Keys 13 and 14 need no model, so the model picker is hidden and later validation
            // skips it.
            pickerModelo.IsVisible = !SelecionouNaoSeiOutros(marcaSelecionada);

            if (!SelecionouNaoSeiOutros(marcaSelecionada))
            {
                // First throws if ListaModelos has no entry for the chosen key, so every other
                // brand key needs one.
                _listaModelos = Constants.ListaModelos.First(x => x.Key == marcaSelecionada).Value.ToList();
                pickerModelo.ItemsSource = _listaModelos;
            }
            else
            {
                pickerModelo.ItemsSource = null;
            }
        }

        public bool SelecionouNaoSeiOutros(int marcaSelecionada)
        {
            return marcaSelecionada == 13 || marcaSelecionada == 14;
        }

        private async void cmdContinuar_Clicked(object sender, EventArgs e)
        {
            if (pickerMarca.SelectedIndex == -1)
            {
                this.AlertOK("Marca não informada. Selecione a opção Outros/Não Sei");
                return;
            }

            var marcaSelecionada = _listaMarcas[pickerMarca.SelectedIndex].Key;

            var selecionouNaoSeiOutros = SelecionouNaoSeiOutros(marcaSelecionada);

            if (pickerModelo.SelectedIndex == -1 && !selecionouNaoSeiOutros)
            {
                this.AlertOK("Modelo não informado. Selecione a opção Outros/Não Sei");
                return;
            }

            if (!UtilText.IsNumeric(txtAno.Text))
            {
                this.AlertOK("Ano do veículo não informada");
                return;
            }

            // With current year Y, Y+1 passes and Y+2 is rejected.
            if (UtilText.ToInt(txtAno.Text) > DateTime.Today.Year + 1)
            {
                this.AlertOK("Ano do veículo inválido");
                return;
            }

            _pesquisa.MarcaVeiculoAtual = pickerMarca.Items[pickerMarca.SelectedIndex];
            _pesquisa.AnoVeiculoAtual = UtilText.ToInt(txtAno.Text);
            if (!selecionouNaoSeiOutros)
            {
                _pesquisa.ModeloVeiculoAtual = pickerModelo.Items[pickerModelo.SelectedIndex];
            }
            else
            {
                // With no model chosen, the brand text is stored as the model so the field is
                // never left unset.
                _pesquisa.ModeloVeiculoAtual = _pesquisa.MarcaVeiculoAtual;
            }

            await App.ChangeModalPage(this, new PagePesquisa01(_usuario, _pesquisa), true);
        }
    }
}
