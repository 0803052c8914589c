/*
 * Tests of the app's rules, split into two classes. RegrasDeTextoTests checks the UtilText string
 * extensions directly with data rows: CPF validation and formatting, email, dates in
 * day/month/year form, and truncation. RegrasTests drives the app through TesteDoApp. Each data
 * row puts one bad or borderline input on the registration form, the seller form, the survey, the
 * status check or the dealer map. It then asserts the exact alert text and that the app stays on,
 * or moves to, the expected page. The map tests set a GPS fix or break the API address before
 * tapping cmdConcessionarias.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using MiveVio.Pesquisa;
using MiveVio.TestDrive;
using MiveVio.Util;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.StandIn;
using Xunit;

namespace MiveVio.Tests
{
    /// <summary>The text rules (UtilText) the screens rest on.</summary>
    public class RegrasDeTextoTests
    {
        /// <summary>
        /// The rows cover a bare valid CPF and the same CPF with mask punctuation, both accepted.
        /// They reject a wrong last digit, repeated digits, a leading-zero sequence and a 10-digit
        /// string.
        /// </summary>
        [Theory]
        [InlineData("52998224725", true)]
        [InlineData("529.982.247-25", true)]
        [InlineData("52998224724", false)]
        [InlineData("11111111111", false)]
        [InlineData("01234567890", false)]
        [InlineData("5299822472", false)]
        public void ValidaCPF(string cpf, bool valido)
        {
            Assert.Equal(valido, cpf.ValidaCPF());
        }

        /// <summary>
        /// Masking leaves an already formatted CPF as it is, keeps leading zeros and turns an empty
        /// string into an empty string.
        /// </summary>
        [Theory]
        [InlineData("52998224725", "529.982.247-25")]
        [InlineData("529.982.247-25", "529.982.247-25")]
        [InlineData("01234567890", "012.345.678-90")]
        [InlineData("", "")]
        public void FormataCPF(string cpf, string formatado)
        {
            Assert.Equal(formatado, cpf.FormataCPF());
        }

        /// <summary>
        /// An address with a plus sign and several subdomains passes. A missing @, an empty string
        /// or an accented letter before the @ fails.
        /// </summary>
        [Theory]
        [InlineData("maria@example.com", true)]
        [InlineData("maria.silva+td@mail.example.com.br", true)]
        [InlineData("maria.example.com", false)]
        [InlineData("", false)]
        [InlineData("joão@example.com", false)]
        public void ValidaEmail(string email, bool valido)
        {
            Assert.Equal(valido, email.ValidaEmail());
        }

        /// <summary>
        /// A null expected date means IsDate must be false. 29/02/2000 passes as a leap day, 31/02
        /// fails, and 12/25 fails because 25 is read as the month.
        /// </summary>
        [Theory]
        [InlineData("15/03/1990", "1990-03-15")]
        [InlineData("29/02/2000", "2000-02-29")]
        [InlineData("31/02/1990", null)]
        [InlineData("12/25/1990", null)]
        [InlineData("", null)]
        public void IsDateEToDateTime_EmPtBr(string texto, string data)
        {
            Assert.Equal(data != null, texto.IsDate());
            if (data != null)
            {
                // The expected date is parsed from ISO text with the invariant culture, so the
                // comparison does not depend on the test machine's culture.
                Assert.Equal(DateTime.Parse(data, CultureInfo.InvariantCulture), texto.ToDateTime());
            }
        }

        /// <summary>
        /// Truncate cuts to the given length. A shorter string comes back unchanged rather than
        /// raising an error.
        /// </summary>
        [Theory]
        [InlineData("abcdef", 3, "abc")]
        [InlineData("ab", 5, "ab")]
        public void Truncate(string texto, int tamanho, string esperado)
        {
            Assert.Equal(esperado, texto.Truncate(tamanho));
        }
    }

    /// <summary>The screens' rules, through the app on the phone.</summary>
    public class RegrasTests : TesteDoApp
    {
        public RegrasTests(Ambiente ambiente) : base(ambiente)
        {
        }

        /// <summary>
        /// Reaches the seller form through a registered user, as the start tap does when the status
        /// allows it.
        /// </summary>
        void AbrirDadosDoVendedor()
        {
            CadastrarNoBanco();
            Toque("tap cmdTestDrive", "tap cmdIniciarTD");
            Assert.IsType<PageDadosVendedor>(Ui.Top);
        }

        /// <summary>
        /// Finds the single Map under the top page. Single fails the test if there is none or more
        /// than one.
        /// </summary>
        static Map Mapa() => Ui.Top.Descendants().OfType<Map>().Single();

        /// <summary>
        /// Each row sets one field of the form that Preencher fills and expects that field's alert.
        /// "Maria" fails on being a single name rather than on being empty, and "01" and "10" are
        /// two digits but still invalid DDDs.
        /// </summary>
        [Theory]
        [InlineData("txtNome", "", "Nome é obrigatório")]
        [InlineData("txtNome", "Maria", "É obrigatório informar seu nome completo")]
        [InlineData("txtDataNascimento", "31021990", "Data de nascimento inválida")]
        [InlineData("txtDataNascimento", "01012999", "Data de nascimento maior que a data atual")]
        [InlineData("txtEmail", "", "E-mail é obrigatório")]
        [InlineData("txtEmail", "maria.example.com", "E-mail inválido")]
        [InlineData("txtTelefone", "", "Telefone é obrigatório")]
        [InlineData("txtDDD", "1", "Informe um DDD com 2 digitos")]
        [InlineData("txtDDD", "01", "DDD inválido")]
        [InlineData("txtDDD", "10", "DDD inválido")]
        [InlineData("txtTelefone", "9876543", "Telefone muito curto")]
        public void Cadastro_DadosInconsistentes_AvisaENaoGrava(string campo, string valor, string mensagem)
        {
            AbrirFormularioDeCadastro();
            Preencher(campo, valor);
            Toque("tap cmdEnviar");
            Assert.Equal("Atenção: " + mensagem, UltimoAlerta);
            Assert.IsType<PageCadastro>(Ui.Top);
            // A refused form must create no user on the back end.
            Assert.Null(NoBanco());
        }

        /// <summary>
        /// A null version row means no version is picked: the version picker must already hold the
        /// expected version after the model is chosen. The transmission list then follows the
        /// version, and its first entry is selected.
        /// </summary>
        [Theory]
        [InlineData("Civic Si", null, "Coupé", "Manual")]
        [InlineData("Accord", null, "Touring", "Automático")]
        [InlineData("City", "DX", "DX", "Manual")]
        [InlineData("Civic", "Sport", "Sport", "Manual|Automático")]
        [InlineData("Civic", "EX", "EX", "Automático")]
        public void DadosDoVendedor_VersaoDefineAsTransmissoes(string modelo, string versao, string versaoEscolhida, string transmissoes)
        {
            AbrirDadosDoVendedor();
            Toque("pick pickerModelo " + modelo);
            if (versao != null)
            {
                Toque("pick pickerVersao " + versao);
            }
            Assert.Equal(versaoEscolhida, Vista<Picker>("pickerVersao").SelectedItem);
            var transmissao = Vista<Picker>("pickerTransmissao");
            // The expected transmissions are joined with '|' in the row, so "Manual|Automático"
            // expects two items in that order.
            Assert.Equal(transmissoes.Split('|'), transmissao.Items);
            Assert.Equal(0, transmissao.SelectedIndex);
        }

        /// <summary>
        /// "52998224725" is a valid CPF that the back end does not hold as a seller. "61384725946"
        /// is a seller marked inactive there.
        /// </summary>
        [Theory]
        [InlineData("", "Civic", "Sport", "CPF é obrigatório")]
        [InlineData("52998224724", "Civic", "Sport", "CPF inválido")]
        [InlineData(Vendedor, null, null, "Selecione o modelo do veículo")]
        [InlineData(Vendedor, "Civic", null, "Selecione a versão do veículo")]
        [InlineData("52998224725", "Civic", "Sport", "CPF do vendedor não localizado. Verifique e tente novamente.")]
        [InlineData("61384725946", "Civic", "Sport", "Vendedor inativo. Verifique e tente novamente.")]
        public void DadosDoVendedor_Inconsistentes_AvisaEFica(string cpf, string modelo, string versao, string mensagem)
        {
            AbrirDadosDoVendedor();
            // Building all three actions before filtering keeps the order CPF, model, version.
            var toques = new[] { "type txtCPF " + cpf, "pick pickerModelo " + modelo, "pick pickerVersao " + versao };
            // A null or empty value leaves the action ending in a space, and it is dropped. For
            // example, a null version turns "pick pickerVersao " into no action, so that field
            // stays unset.
            Toque(toques.Where(t => !t.EndsWith(" ")).ToArray());
            Toque("tap cmdContinuar");
            Assert.Equal("Atenção: " + mensagem, UltimoAlerta);
            Assert.IsType<PageDadosVendedor>(Ui.Top);
            // A refused seller form leaves the user's VendedorId unset on the back end.
            Assert.Null(NoBanco().VendedorId);
        }

        [Theory]
        [InlineData(null, null, "2019", "Marca não informada. Selecione a opção Outros/Não Sei")]
        [InlineData("Fiat", null, "2019", "Modelo não informado. Selecione a opção Outros/Não Sei")]
        [InlineData("Fiat", "Argo", "", "Ano do veículo não informada")]
        [InlineData("Fiat", "Argo", "+2", "Ano do veículo inválido")]
        [InlineData("Fiat", "Argo", "+1", null)]
        public void Pesquisa_VeiculoAtual_Verificacoes(string marca, string modelo, string ano, string mensagem)
        {
            AbrirPesquisa();
            // A row starting with "+" is an offset from the current year Y. "+1" types Y+1, which
            // passes, and "+2" types Y+2, which fails as an invalid year.
            ano = ano.StartsWith("+") ? (DateTime.Today.Year + int.Parse(ano)).ToString() : ano;
            var toques = new[] { "pick pickerMarca " + marca, "pick pickerModelo " + modelo, "type txtAno " + ano };
            Toque(toques.Where(t => !t.EndsWith(" ")).ToArray());
            Toque("tap cmdContinuar");
            // UltimoAlerta is null when no alert was shown. An accepted row moves on to
            // PagePesquisa01, and every refused row stays on PagePesquisa00.
            Assert.Equal(mensagem == null ? null : "Atenção: " + mensagem, UltimoAlerta);
            Assert.Equal(mensagem == null ? typeof(PagePesquisa01) : typeof(PagePesquisa00), Ui.Top.GetType());
        }

        /// <summary>
        /// Choosing "Outros" or "Não sei" hides the model picker, and the brand is stored as the
        /// model too. The decimal rating is stored rounded to the nearest integer: 7.6 gives 8 and
        /// 7.4 gives 7.
        /// </summary>
        [Theory]
        [InlineData("Outros", "7.6", 8)]
        [InlineData("Não sei", "7.4", 7)]
        public void Pesquisa_OutrosOuNaoSei_SemModelo_MarcaVaiComoModelo_NotaArredondada(string marca, string nota, int notaGravada)
        {
            AbrirPesquisa();
            Toque("pick pickerMarca " + marca);
            Assert.False(Vista<Picker>("pickerModelo").IsVisible);
            ResponderPesquisa(marca, null, nota);
            Toque("tap cmdContinuar");
            var pesquisa = PesquisaFeita();
            Assert.Equal((marca, marca, notaGravada), (pesquisa.MarcaVeiculoAtual, pesquisa.ModeloVeiculoAtual, pesquisa.NotaVeiculo));
        }

        [Fact]
        public void Pesquisa_Voltar_FechaTodosOsPopups()
        {
            AbrirPesquisa();
            Toque("pick pickerMarca Fiat", "pick pickerModelo Argo", "type txtAno 2019", "tap cmdContinuar");
            Assert.IsType<PagePesquisa01>(Ui.Top);
            // Going back from the second survey page closes the whole popup stack, not just one
            // page, and returns to the main page.
            Toque("back");
            Assert.Empty(Popups);
            Assert.IsType<PagePrincipal>(Ui.Top);
        }

        /// <summary>
        /// Each case breaks a different step between tapping cmdTestDrive and tapping cmdIniciarTD.
        /// In every case an alert is shown and the carousel stays on top with no popups.
        /// </summary>
        [Theory]
        [InlineData("nao cadastrado", "Só é possível fazer o test drive após o cadastro")]
        [InlineData("offline", "Erro ao localizar usuário. \n\nVerifique sua conexão de dados e tente novamente.")]
        [InlineData("rota errada", "Erro inesperado:  \n\n\n\nResponse status code does not indicate success: 404 (Not Found).")]
        public void Status_FalhasSaoAvisadas(string caso, string mensagem)
        {
            CadastrarNoBanco();
            Toque("tap cmdTestDrive");
            if (caso == "nao cadastrado")
            {
                // The user is removed from the back end after the carousel is open, so the status
                // check is the first call to miss it.
                MudarBanco(b => b.Usuarios.Remove(Cpf));
            }
            else if (caso == "offline")
            {
                Toque("offline");
            }
            else
            {
                // Pointing the API at a path under the test server that has no route makes the
                // status call return 404.
                Settings.EnderecoApi = Ambiente.Api + "nada/";
            }
            Toque("tap cmdIniciarTD");
            Assert.Equal("Atenção: " + mensagem, UltimoAlerta);
            Assert.Empty(Popups);
            Assert.IsType<PageSliderCarros>(Ui.Top);
        }

        /// <summary>
        /// Each row is a GPS fix and the dealer expected to be nearest to it. The map must center
        /// on that dealer to 6 decimal places, keep all three pins and raise no alert.
        /// </summary>
        [Theory]
        [InlineData(-23.55, -46.63, -23.5786, -46.6739)]
        [InlineData(-22.97, -43.20, -23.0004, -43.3486)]
        [InlineData(-19.92, -43.94, -19.9410, -43.9568)]
        public void Mapa_ComPosicao_VaiParaAConcessionariaMaisProxima(double lat, double lng, double latConcessionaria, double lngConcessionaria)
        {
            // The fix is formatted with the invariant culture, so the decimal point in the command
            // is always a period.
            Toque(FormattableString.Invariant($"gps {lat} {lng}"), "tap cmdConcessionarias");
            var regiao = Mapa().VisibleRegion;
            Assert.Equal(latConcessionaria, regiao.Center.Latitude, 6);
            Assert.Equal(lngConcessionaria, regiao.Center.Longitude, 6);
            // The expected radius is the haversine distance to the dealer plus 0.5 km, within 0.05
            // km.
            Assert.Equal(Distancia(lat, lng, latConcessionaria, lngConcessionaria) + 0.5, regiao.Radius.Kilometers, 0.05);
            Assert.Equal(3, Mapa().Pins.Count);
            Assert.Empty(Ui.Alerts);
            Assert.Empty(Popups);
        }

        // Haversine, in km.
        static double Distancia(double lat1, double lng1, double lat2, double lng2)
        {
            // Converts degrees to radians for Math.Sin and Math.Cos.
            double Rad(double graus) => graus * Math.PI / 180;
            // a is the haversine term: the squared sine of half the latitude gap, plus the product
            // of the latitude cosines times the squared sine of half the longitude gap.
            var a = Math.Pow(Math.Sin(Rad(lat2 - lat1) / 2), 2) + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Pow(Math.Sin(Rad(lng2 - lng1) / 2), 2);
            // 6371 is the Earth's mean radius in km. For example, one degree of latitude along a
            // meridian gives 2 × 6371 × asin(sin(0.5°)) ≈ 111.19 km.
            return 2 * 6371 * Math.Asin(Math.Sqrt(a));
        }

        [Fact]
        public void Mapa_SemFixDoGps_AvisaEMostraAsConcessionarias()
        {
            // "gps nofix" gives no position. The app alerts but still shows the pins, with the
            // same center as when there is no permission.
            Toque("gps nofix", "tap cmdConcessionarias");
            Assert.Equal("Atenção: Não foi possível capturar sua posição atual", UltimoAlerta);
            Assert.Equal(3, Mapa().Pins.Count);
            Assert.Equal(-12.192314, Mapa().VisibleRegion.Center.Latitude, 6);
            Assert.Empty(Popups);
        }

        [Fact]
        public void Mapa_BackEndFora_AvisaQueNaoEncontrouAsConcessionarias()
        {
            // Port 0 asks the OS for a free loopback port. The port is read and the listener
            // stopped, so nothing answers at that address and the dealer request fails to connect.
            var porta = new TcpListener(IPAddress.Loopback, 0);
            porta.Start();
            Settings.EnderecoApi = $"http://127.0.0.1:{((IPEndPoint)porta.LocalEndpoint).Port}/api/";
            porta.Stop();
            Toque("tap cmdConcessionarias");
            // Only the start of the alert is fixed, so any detail after it does not matter. With
            // no dealers loaded, the map has no pins.
            Assert.StartsWith("Atenção: Não foi possível encontrar as concessionárias", UltimoAlerta);
            Assert.Empty(Mapa().Pins);
        }
    }
}
