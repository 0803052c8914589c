/*
 * End-to-end tests that drive the app through the TesteDoApp base. Each test scripts user actions
 * as Toque strings such as "tap", "type", "pick", "back", "swipe" and "offline". It seeds or reads
 * the back end with CadastrarNoBanco and NoBanco, then checks the page on top of Ui, the open
 * Popups, the last alert or the stored record. Shared helpers such as ChegarAoInicioDoTestDrive,
 * AbrirFormularioDeCadastro and AbrirPesquisa bring a test to its starting screen. The second
 * class calls app types directly, with no app harness: the text extensions, AddClick and the
 * bindable Uri of WebViewPDF.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FFImageLoading.Forms;
using MiveVio.Core.CustomControls;
using MiveVio.Core.DTOs;
using MiveVio.Pesquisa;
using MiveVio.TestDrive;
using MiveVio.Util;
using MiveVio.Views;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.StandIn;
using Xunit;

namespace MiveVio.Tests
{
    /// <summary>What the app does, one test each, through the app on the phone.</summary>
    public class JornadaTests : TesteDoApp
    {
        /// <summary>
        /// The Ambiente fixture is handed straight to TesteDoApp; this class keeps no state of its
        /// own.
        /// </summary>
        public JornadaTests(Ambiente ambiente) : base(ambiente)
        {
        }

        /// <summary>
        /// Shared path to the test-drive start screen. It registers the user, opens the seller form
        /// and submits a valid seller CPF, model, version and transmission. It asserts the landing
        /// page, so a broken earlier step fails here and not later.
        /// </summary>
        void ChegarAoInicioDoTestDrive()
        {
            CadastrarNoBanco();
            // The actions run in order. The seller form must be filled before cmdContinuar, or the
            // app stays on PageDadosVendedor with an alert.
            Toque("tap cmdTestDrive", "tap cmdIniciarTD", "type txtCPF " + Vendedor, "pick pickerModelo Civic", "pick pickerVersao Sport", "pick pickerTransmissao Automático", "tap cmdContinuar");
            Assert.IsType<PageTestDriveStart>(Ui.Top);
        }

        [Fact]
        public void Inicio_MostraAPrincipal_QueAbreCarrosselEMapa()
        {
            Assert.IsType<PagePrincipal>(Ui.Top);
            Toque("tap cmdTestDrive");
            Assert.IsType<PageSliderCarros>(Ui.Top);
            Toque("back", "tap cmdConcessionarias");
            Assert.IsType<PageConcessionarias>(Ui.Top);
        }

        [Fact]
        public void Carrossel_ComecaNoCarroEscolhido_SetasSomemNasPontas()
        {
            // Reads the file name of the car image now shown, so the assertions compare image
            // files rather than carousel indexes.
            string Carro() => ((FileImageSource)Vista<CachedImage>("imgCarro").Source).File;
            // The carousel is pushed directly with a start argument, skipping the main page, to
            // check that it opens on the chosen car rather than the first one.
            Ui.Run(() => Application.Current.MainPage.Navigation.PushAsync(new PageSliderCarros(4)));
            Assert.Equal("img_civic.jpg", Carro());
            // On the car the carousel opens with, only the right arrow shows. After the swipe, on
            // the last image, only the left arrow shows.
            Assert.False(Vista<Image>("imgEsquerda").IsVisible);
            Assert.True(Vista<Image>("imgDireita").IsVisible);
            Toque("swipe 7");
            Assert.Equal("img_typer.jpg", Carro());
            Assert.True(Vista<Image>("imgEsquerda").IsVisible);
            Assert.False(Vista<Image>("imgDireita").IsVisible);
        }

        [Fact]
        public void TestDrive_SemLoginRecente_PedeOCpf_EDepoisDoLoginSegue()
        {
            Toque("tap cmdTestDrive", "tap cmdIniciarTD");
            Assert.IsType<PageCadastro>(Ui.Top);
            Toque("tap cmdCancelarCPF");
            CadastrarNoBanco();
            // A login 31 minutes old still makes the app ask for the CPF. In HoraDoLogin, a login
            // under a minute old skips the prompt.
            Settings.DataHoraUltimoLogin = DateTime.UtcNow.AddMinutes(-31);
            Toque("tap cmdIniciarTD", "type txtCPF " + Cpf, "tap cmdConfirmarCPF");
            // A known CPF reopens the form pre-filled with the stored name, so the user can edit
            // it before continuing.
            Assert.Equal("Ana Souza", Vista<Entry>("txtNome").Text);
            Toque("type txtNome Ana Souza Lima", "tap cmdEnviar");
            Assert.IsType<PageDadosVendedor>(Ui.Top);
            Assert.Equal("Ana Souza Lima", NoBanco().Nome);
        }

        [Fact]
        public void LoginPorCpf_RecusaVazioEInvalido_DesconhecidoAbreCadastro_CancelarFecha()
        {
            // Confirming with the CPF field never typed must give the "required" alert, not the
            // "invalid" one.
            Toque("tap cmdTestDrive", "tap cmdIniciarTD", "tap cmdConfirmarCPF");
            Assert.Equal("Atenção: CPF é obrigatório", UltimoAlerta);
            // This CPF differs from the valid test CPF only in its last digit, and is rejected
            // before any back-end lookup.
            Toque("type txtCPF 52998224724", "tap cmdConfirmarCPF");
            Assert.Equal("Atenção: CPF inválido", UltimoAlerta);
            // A valid CPF the back end does not know swaps the CPF panel for an empty registration
            // panel, with Enviar disabled until data is entered.
            Toque("type txtCPF " + Cpf, "tap cmdConfirmarCPF");
            Assert.False(Vista<StackLayout>("layoutCPF").IsVisible);
            Assert.True(Vista<StackLayout>("layoutCadastro").IsVisible);
            Assert.True(string.IsNullOrEmpty(Vista<Entry>("txtNome").Text));
            Assert.False(Vista<Button>("cmdEnviar").IsEnabled);
            Toque("tap cmdCancelar");
            // Cancel closes every popup and leaves no logged-in user.
            Assert.Empty(Popups);
            Assert.IsType<PageSliderCarros>(Ui.Top);
            Assert.Null(App.Usuario);
        }

        [Fact]
        public void Cadastro_GravaONovoUsuarioNoBackEnd()
        {
            AbrirFormularioDeCadastro();
            Toque("type txtNome Maria", "type txtDDD 1");
            // Clearing the fields to null after typing must not raise UI errors. The handlers
            // behind these fields have to cope with null Text.
            Ui.Run(() => Vista<Entry>("txtNome").Text = null);
            Ui.Run(() => Vista<Entry>("txtDDD").Text = null);
            Assert.Empty(Ui.Errors);
            Preencher("txtEmail", "Maria@Example.com");
            // Preencher has filled the date field in the day/month/year form the app shows.
            Assert.Equal("15/03/1990", Vista<Entry>("txtDataNascimento").Text);
            Toque("tap cmdEnviar");
            var usuario = NoBanco();
            Assert.Equal(("Maria da Silva", "F", new DateTime(1990, 3, 15)), (usuario.Nome, usuario.Sexo, usuario.DataNascimento));
            // The mixed-case email typed above is stored in lower case.
            Assert.Equal(("maria@example.com", "11", "987654321", true), (usuario.Email, usuario.DDD, usuario.Telefone, usuario.AceitaContatoEmail));
            // After registering, the logged-in user's Id is the CPF itself.
            Assert.Equal(Cpf, App.Usuario.Id);
        }

        [Fact]
        public void PoliticaDePrivacidade_AbreEFecha()
        {
            AbrirFormularioDeCadastro();
            // The privacy link is tapped by its visible text, including the final period.
            Toque("tap Política de Privacidade.");
            Assert.IsType<PoliticaPrivacidade>(Ui.Top);
            Toque("tap Fechar");
            Assert.IsType<PageCadastro>(Ui.Top);
        }

        [Fact]
        public void StatusLiberado_AbreFundoEDepoisDadosDoVendedor()
        {
            CadastrarNoBanco();
            Toque("tap cmdTestDrive", "tap cmdIniciarTD");
            // With the registration already on the back end, the start tap opens two popups in
            // this order: a background page, then the seller form above it.
            Assert.Equal(new[] { typeof(PageBackground), typeof(PageDadosVendedor) }, Popups);
        }

        [Fact]
        public void DadosDoVendedor_GravaOVendedorNoUsuario()
        {
            ChegarAoInicioDoTestDrive();
            var usuario = NoBanco();
            Assert.Equal(Vendedor, usuario.VendedorId);
            // Submitting the seller form also stamps the date the seller was given.
            Assert.NotNull(usuario.DataInformeVendedor);
        }

        [Fact]
        public void InicioDoTestDrive_EnviaPost1_RecusaEAvisada()
        {
            ChegarAoInicioDoTestDrive();
            // The first attempt goes through RecusadoPeloBackEnd, which expects the start page to
            // stay on top. The repeated tap then succeeds and creates exactly one survey record.
            RecusadoPeloBackEnd("tap imgIniciarTestDrive", typeof(PageTestDriveStart));
            Toque("tap imgIniciarTestDrive");
            Assert.IsType<PageIniciaPesquisa>(Ui.Top);
            var pesquisa = NoBanco().Pesquisas.Single();
            Assert.Equal((Vendedor, "Civic", "Sport", "Automático"), (pesquisa.CPFVendedor, pesquisa.TipoVeiculo.ToString(), pesquisa.Versao, pesquisa.Transmissao));
        }

        [Fact]
        public void PesquisaPendente_IniciaPesquisaAbreAPrimeiraPergunta()
        {
            // With a pending survey on the back end, the start tap skips the seller form and goes
            // straight to PageIniciaPesquisa.
            CadastrarNoBanco(pesquisaPendente: true);
            Toque("tap cmdTestDrive", "tap cmdIniciarTD");
            Assert.IsType<PageIniciaPesquisa>(Ui.Top);
            Toque("tap imgIniciarPesquisa");
            Assert.Equal(new[] { typeof(PageBackground), typeof(PagePesquisa00) }, Popups);
        }

        [Fact]
        public void Pesquisa_RespostasGravadas_FecharSaiDaConta()
        {
            AbrirPesquisa();
            // The answers given here and by ResponderPesquisa are read back field by field below.
            // The ratings come back as the alternating 1 and 2 set that ResponderPesquisa
            // supplies.
            ResponderPesquisa("Fiat", "Argo", "8");
            RecusadoPeloBackEnd("tap cmdContinuar", typeof(PagePesquisa12));
            Toque("tap cmdContinuar");
            Assert.IsType<PagePesquisaRealizada>(Ui.Top);
            var p = PesquisaFeita();
            Assert.Equal(("Fiat", "Argo", 2019, Vendedor, "Civic"), (p.MarcaVeiculoAtual, p.ModeloVeiculoAtual, p.AnoVeiculoAtual, p.CPFVendedor, p.TipoVeiculo.ToString()));
            Assert.Equal((true, 3, 8, true, "Gostei muito"), (p.ConheciaVeiculo, p.MotivoInteresseTestDrive, p.NotaVeiculo, p.ConsideraCompraVeiculo, p.CriticaSugestao));
            Assert.Equal(new[] { 1, 2, 1, 2, 1, 2, 1 }, new[] { p.DesempenhoGeral, p.Dirigibilidade, p.DesignExterno, p.DesignPainel, p.EspacoInterno, p.Conforto, p.RecursosTecnologicos });
            // Closing the finished survey logs the user out and returns to the main page with no
            // popups left.
            Toque("tap cmdFecharPesquisa");
            Assert.Null(App.Usuario);
            Assert.Empty(Popups);
            Assert.IsType<PagePrincipal>(Ui.Top);
        }

        [Fact]
        public void Mapa_SemPermissao_MostraAsConcessionariasAtivasSemMover()
        {
            Toque("tap cmdConcessionarias");
            // The map is found by walking the descendants of the top page, and exactly one must
            // exist.
            var mapa = Ui.Top.Descendants().OfType<Map>().Single();
            // Only these three labels appear, in this order.
            Assert.Equal(new[] { "Lorneren Jardim Europa", "Lorneren Barra da Tijuca", "Lorneren Gutierrez" }, mapa.Pins.Select(p => p.Label));
            // With no location permission the map keeps this center, compared to 6 decimal places,
            // and no alert or popup appears.
            Assert.Equal(-12.192314, mapa.VisibleRegion.Center.Latitude, 6);
            Assert.Empty(Ui.Alerts);
            Assert.Empty(Popups);
        }

        [Fact]
        public void SemConexao_AvisaEPara()
        {
            // "offline" comes after typing the CPF, so only the confirm call runs without a
            // connection.
            Toque("tap cmdTestDrive", "tap cmdIniciarTD", "type txtCPF " + Cpf, "offline", "tap cmdConfirmarCPF");
            Assert.Equal("Atenção: Sem conexão de internet. Tente novamente", UltimoAlerta);
            // After the connection alert the CPF panel stays open for a retry, and only
            // PageCadastro remains among the popups.
            Assert.True(Vista<StackLayout>("layoutCPF").IsVisible);
            Assert.Equal(new[] { typeof(PageCadastro) }, Popups);
        }

        [Fact]
        public void HoraDoLogin_GuardadaNosSettings_DispensaNovoLogin()
        {
            AbrirFormularioDeCadastro();
            Preencher();
            Toque("tap cmdEnviar");
            // The login time is stored in UTC, so it must fall in the last minute of UtcNow.
            Assert.InRange(Settings.DataHoraUltimoLogin, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow);
            // After going back, a new start skips the CPF prompt because the stored login is
            // recent.
            Toque("back", "tap cmdTestDrive", "tap cmdIniciarTD");
            Assert.IsType<PageDadosVendedor>(Ui.Top);
        }
    }

    /// <summary>The rules and controls the screens rest on, the app's classes called directly.</summary>
    public class JornadaDasClassesTests
    {
        /// <summary>
        /// Checks that IsNumeric rejects words, that ToInt parses digits, and that CpfFormated on
        /// PromotorDTO masks an 11-digit Id as ###.###.###-##.
        /// </summary>
        [Fact]
        public void RegrasDeTexto_NumerosECpfDoPromotor()
        {
            Assert.True("2019".IsNumeric());
            Assert.False("dois mil".IsNumeric());
            Assert.Equal(2019, "2019".ToInt());
            Assert.Equal("529.982.247-25", new PromotorDTO { Id = "52998224725" }.CpfFormated);
        }

        [Fact]
        public void AddClick_TornaAsQuatroVistasTocaveis()
        {
            var tocadas = new List<object>();
            // Records the sender of each tap, so the assertion can check both which views fired
            // and their order.
            EventHandler toque = (sender, e) => tocadas.Add(sender);
            var label = new Label();
            var imagem = new Image();
            var cached = new CachedImage();
            var layout = new AbsoluteLayout();
            label.AddClick(toque);
            imagem.AddClick(toque);
            cached.AddClick(toque);
            layout.AddClick(toque);
            var vistas = new View[] { label, imagem, cached, layout };
            foreach (var vista in vistas)
            {
                // Each view must carry exactly one TapGestureRecognizer after AddClick, and Single
                // throws otherwise. SendTapped fires it as a real tap would.
                vista.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(vista);
            }
            Assert.Equal(vistas, tocadas);
        }

        [Fact]
        public void WebViewPDF_UriBindavel()
        {
            var web = new WebViewPDF();
            var avisos = 0;
            // Counts only change notifications for the Uri property.
            web.PropertyChanged += (sender, e) => avisos += e.PropertyName == "Uri" ? 1 : 0;
            web.Uri = "https://example.com/termos.pdf";
            // Setting the same value again raises no second notification, because a
            // BindableProperty does not signal an unchanged value.
            web.Uri = "https://example.com/termos.pdf";
            // Reading through UriProperty shows that the Uri property is backed by the bindable
            // property, so it can take part in bindings.
            Assert.Equal("https://example.com/termos.pdf", web.GetValue(WebViewPDF.UriProperty));
            Assert.Equal(1, avisos);
        }
    }
}
