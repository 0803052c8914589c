/*
 * Popup page that collects a seller's CPF and the vehicle model, version and transmission for the
 * user's current survey. Picking a model fills the version picker, and picking a version fills the
 * transmission picker from fixed rules. On continue, the inputs are checked in order and
 * connectivity is confirmed. The seller is then looked up by CPF and must exist and be active. The
 * survey is filled, the seller CPF is posted for the user, and this page is replaced by the test
 * drive start page. A loading page covers the remote calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiveVio.Entities;
using MiveVio.Repository;
using MiveVio.Shared.Entities;
using MiveVio.SharedPages;
using MiveVio.Util;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiveVio.Pesquisa
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PageDadosVendedor : PopupPage
	{
		private Usuario _usuario;
		private MiveVio.Shared.Entities.Pesquisa _pesquisa;
		private readonly VendedorRepository _repository;
		private readonly List<KeyValuePair<int, string>> _listaModelos;
		private List<string> _listaVersoes;

		public PageDadosVendedor()
		{
			InitializeComponent();

			if (Device.RuntimePlatform == Device.Android)
			{
				txtCPF.HeightRequest = txtCPF.HeightRequest + 10;
			}
		}

		public PageDadosVendedor(Usuario usuario) : this()
		{
			_usuario = usuario;
			// The survey is read once here and then written to in cmdContinuar_Clicked before
			// being handed to the next page.
			_pesquisa = usuario.LerPesquisaAtual();
			_repository = new VendedorRepository();

			// The copy keeps the same order as the picker items, so a picker SelectedIndex maps
			// straight back to a model Key.
			_listaModelos = Constants.ListaVeiculo.ToList();
			pickerModelo.ItemsSource = _listaModelos.Select(x => x.Value).ToList();
			pickerModelo.SelectedIndexChanged += pickerModelo_SelectedIndexChanged;

			txtCPF.MaxLength(11);
		}

		protected override bool OnBackButtonPressed()
		{
			ClosePopUps();

			return base.OnBackButtonPressed();
		}

		private async void ClosePopUps()
		{
			await App.ClosePopupPages();
		}

		private void pickerModelo_SelectedIndexChanged(object sender, EventArgs e)
		{
			int modeloSelecionado = _listaModelos[pickerModelo.SelectedIndex].Key;

			// First throws if ListaVersoes has no entry for the model key, so every model in
			// ListaVeiculo needs a matching version list.
			_listaVersoes = Constants.ListaVersoes.First(x => x.Key == modeloSelecionado).Value.ToList();
			pickerVersao.ItemsSource = _listaVersoes;

			// Setting index 0 also raises the version picker's SelectedIndexChanged, so the
			// transmission picker gets filled without a tap.
			if (_listaVersoes.Count() == 1)
			{
				// seleciona primeiro item automaticamente, caso haja somente uma versão			
				pickerVersao.SelectedIndex = 0;
			}
		}

		private void pickerVersao_SelectedIndexChanged(object sender, EventArgs e)
		{
			//obs: tem que ser usado o pickerVersao.SelectedIndex, pois o evento pickerVersao.SelectedIndexChanged esta associado a esse metodo

			if (pickerVersao.SelectedIndex == -1 || pickerModelo.SelectedIndex == -1 || _listaModelos == null || _listaVersoes == null)
			{
				return;
			}

			// define transmissão, de acordo com versão selecionada e modelo
			var modeloSelecionado = _listaModelos[pickerModelo.SelectedIndex].Value;
			var versaoSelecionada = _listaVersoes[pickerVersao.SelectedIndex]; 

			// For example, version "DX" of any model allows only Manual. "Civic" with "Sport"
			// offers both and preselects Manual. Every other pair gets only Automático.
			if (versaoSelecionada == "DX" || (modeloSelecionado == "Civic Si" && versaoSelecionada == "Coupé"))
			{
				pickerTransmissao.ItemsSource = new string[] { "Manual" };
				pickerTransmissao.SelectedIndex = 0;
			}
			else if (modeloSelecionado == "Civic" && versaoSelecionada == "Sport")
			{
				pickerTransmissao.ItemsSource = new string[] { "Manual", "Automático" };
				pickerTransmissao.SelectedIndex = 0;
			}
			else
			{
				pickerTransmissao.ItemsSource = new string[] { "Automático" };
				pickerTransmissao.SelectedIndex = 0;
			}
		}

		private async void cmdContinuar_Clicked(object sender, System.EventArgs e)
		{
			if (txtCPF.Vazio())
			{
				this.AlertOK("CPF é obrigatório");
				return;
			}

			if (!UtilText.ValidaCPF(txtCPF.Valor()))
			{
				this.AlertOK("CPF inválido");
				return;
			}

			if (pickerModelo.SelectedIndex == -1)
			{
				this.AlertOK("Selecione o modelo do veículo");
				return;
			}

			if (pickerVersao.SelectedIndex == -1)
			{
				this.AlertOK("Selecione a versão do veículo");
				return;
			}

			if (pickerTransmissao.SelectedIndex == -1)
			{
				this.AlertOK("Selecione o tipo de transmissão");
				return;
			}

			// When the check returns true, the page stops here before showing the loading page or
			// calling any repository.
			if (await this.NoConnectionAsync(null, true))
			{
				return;
			}

			PageLoading loadingPage = new PageLoading();

			try
			{
				await App.NavigateModal(loadingPage, true);

				// consulta cpf do vendedor
				Vendedor vendedor = await _repository.Get(txtCPF.Valor());

				// Returning inside try still runs the finally block, so the loading page is closed
				// on these paths too.
				if (vendedor == null)
				{
					this.AlertOK("CPF do vendedor não localizado. Verifique e tente novamente.");
					return;
				}
				else if (!vendedor.Ativo)
				{
					this.AlertOK("Vendedor inativo. Verifique e tente novamente.");
					return;
				}

				var modeloSelecionado = pickerModelo.Items[pickerModelo.SelectedIndex];

				_pesquisa.CPFVendedor = txtCPF.Valor();
				// The model is mapped from its display text through Constants.GetVeiculo, not from
				// the Key kept in _listaModelos.
				_pesquisa.TipoVeiculo = Constants.GetVeiculo(modeloSelecionado);
				_pesquisa.Transmissao = pickerTransmissao.Items[pickerTransmissao.SelectedIndex];
				_pesquisa.Versao = pickerVersao.Items[pickerVersao.SelectedIndex];

				var response = await new UsuarioRepository().PostDataVendedor(_usuario, _pesquisa.CPFVendedor);

				// The inform date is set only on success, but navigation continues either way.
				if (response.Success())
				{
					_usuario.DataInformeVendedor = DateTime.Now;
				}

				await App.ClosePopupPage(loadingPage, true);

				await App.ChangeModalPage(this, new TestDrive.PageTestDriveStart(_usuario, _pesquisa), true);

			}
			catch (Exception ex)
			{
				await ex.TrataException(this);
			}
			finally
			{
				await App.ClosePopupPage(loadingPage, true);
			}
		}
	}
}
