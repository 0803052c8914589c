using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using MiveVio;
using MiveVio.Util;
using Phone;
using Xamarin.Forms;
using Xamarin.Forms.StandIn;
using Xunit;
using MiveVio.BackEnd;
using MiveVio.Entities;
using MiveVio.Shared.Entities;

// The app's state is static (one App, one UI thread, App.Usuario, Settings): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MiveVio.Tests
{
    using Pesquisa = Shared.Entities.Pesquisa;

    /// <summary>The back end stand-in, started once in-process on a free port.</summary>
    public class Ambiente : IAsyncLifetime
    {
        static int sequencia;
        WebApplication web;

        public string Api { get; private set; }

        public Banco Banco { get; private set; }

        public async Task InitializeAsync()
        {
            web = Servidor.Criar(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" });
            await web.StartAsync();
            var endereco = new Uri(web.Urls.Single());
            Assert.NotEqual(0, endereco.Port);
            Api = endereco.GetLeftPart(UriPartial.Authority) + "/api/";
            Banco = web.Services.GetRequiredService<Banco>();
        }

        public async Task DisposeAsync()
        {
            await web.StopAsync();
            await web.DisposeAsync();
        }

        /// <summary>A valid CPF not used before in this run (the two check digits computed).</summary>
        public static string NovoCpf()
        {
            var digitos = (100000000 + Interlocked.Increment(ref sequencia) * 7919).ToString().Select(c => c - '0').ToList();
            while (digitos.Count < 11)
            {
                var resto = digitos.Select((d, i) => d * (digitos.Count + 1 - i)).Sum() % 11;
                digitos.Add(resto < 2 ? 0 : 11 - resto);
            }
            return string.Concat(digitos);
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<Ambiente>
    {
    }

    /// <summary>Each test: a new phone with the app started, nobody signed in, and a CPF of its own.</summary>
    [Collection("App")]
    public abstract class TesteDoApp
    {
        public const string Vendedor = "35241890750";

        protected readonly Ambiente Ambiente;
        protected readonly Telefone Telefone;
        protected readonly string Cpf = Ambiente.NovoCpf();

        protected TesteDoApp(Ambiente ambiente)
        {
            Ambiente = ambiente;
            App.Usuario = null;
            Settings.DataHoraUltimoLogin = DateTime.MinValue;
            Telefone = new Telefone(ambiente.Api);
        }

        /// <summary>Touches as typed in the README; each must reach its view and leave no app error.</summary>
        protected string Toque(params string[] linhas)
        {
            var tela = "";
            foreach (var linha in linhas)
            {
                tela = Telefone.Toque(linha);
                Assert.False(tela.StartsWith("! "), linha + "\n" + tela);
                Assert.Empty(Ui.Errors.Select(e => e.ToString()));
            }
            return tela;
        }

        protected static T Vista<T>(string nome) where T : Element => Ui.Top.Descendants().OfType<T>().Single(v => v.StyleId == nome);

        protected static string UltimoAlerta => Ui.Alerts.LastOrDefault();

        protected static Type[] Popups => Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Select(p => p.GetType()).ToArray();

        protected Usuario NoBanco()
        {
            lock (Ambiente.Banco)
            {
                return Ambiente.Banco.Usuario(Cpf);
            }
        }

        protected void MudarBanco(Action<Banco> mudanca)
        {
            lock (Ambiente.Banco)
            {
                mudanca(Ambiente.Banco);
            }
        }

        /// <summary>The back end refuses the touch (the user is gone from it): the alert is told and the screen stays; then the user is back.</summary>
        protected void RecusadoPeloBackEnd(string linha, Type tela)
        {
            var usuario = NoBanco();
            MudarBanco(b => b.Usuarios.Remove(Cpf));
            Toque(linha);
            Assert.Equal("Atenção: Erro ao enviar pesquisa. Tente novamente", UltimoAlerta);
            Assert.IsType(tela, Ui.Top);
            MudarBanco(b => b.Usuarios[Cpf] = usuario);
        }

        /// <summary>A user put straight into the back end and signed in now.</summary>
        protected void CadastrarNoBanco(bool pesquisaPendente = false)
        {
            var usuario = new Usuario { Id = Cpf, Nome = "Ana Souza", Email = "ana@example.com", DDD = "11", Telefone = "987654321", DataNascimento = new DateTime(1990, 3, 15), AceitaContatoEmail = true };
            if (pesquisaPendente)
            {
                usuario.Pesquisas.Add(new Pesquisa { Id = "p" + Cpf, UsuarioId = Cpf, CPFVendedor = Vendedor, TipoVeiculo = TipoVeiculo.Civic, Versao = "Sport", Transmissao = "Manual" });
            }
            MudarBanco(b => b.Usuarios[Cpf] = usuario);
            App.Usuario = new Usuario { Id = Cpf, Nome = usuario.Nome };
            Settings.DataHoraUltimoLogin = DateTime.UtcNow;
        }

        protected void AbrirFormularioDeCadastro()
        {
            Toque("tap cmdTestDrive", "tap cmdIniciarTD", "type txtCPF " + Cpf, "tap cmdConfirmarCPF");
            Assert.True(Vista<StackLayout>("layoutCadastro").IsVisible);
        }

        /// <summary>Valid data in the registration form but in one field ("" leaves it empty).</summary>
        protected void Preencher(string campo = null, string valor = null)
        {
            var campos = new Dictionary<string, string> { ["txtNome"] = "Maria da Silva", ["txtDataNascimento"] = "15031990", ["txtEmail"] = "maria@example.com", ["txtDDD"] = "11", ["txtTelefone"] = "987654321" };
            if (campo != null)
            {
                campos[campo] = valor;
            }
            Toque(campos.Where(c => c.Value != "").Select(c => $"type {c.Key} {c.Value}").ToArray());
            Toque("pick pickerSexo Feminino", "toggle switchContato");
        }

        /// <summary>A signed-in user with a pending survey, on its first page.</summary>
        protected void AbrirPesquisa()
        {
            CadastrarNoBanco(pesquisaPendente: true);
            Toque("tap cmdTestDrive", "tap cmdIniciarTD", "tap imgIniciarPesquisa");
            Assert.IsType<MiveVio.Pesquisa.PagePesquisa00>(Ui.Top);
        }

        /// <summary>The survey from PagePesquisa00 to its last page, not sent.</summary>
        protected void ResponderPesquisa(string marca, string modelo, string nota)
        {
            Toque("pick pickerMarca " + marca);
            if (modelo != null)
            {
                Toque("pick pickerModelo " + modelo);
            }
            Toque("type txtAno 2019", "tap cmdContinuar", "tap cmdContinuar");
            Assert.Equal("Atenção: Nenhuma opção selecionada", UltimoAlerta);
            Toque("toggle swtSim", "tap cmdContinuar", "toggle swtResposta3", "tap cmdContinuar");
            for (var pagina = 3; pagina <= 9; pagina++)
            {
                Toque("toggle swtResposta" + (pagina % 2 == 1 ? 1 : 2));
            }
            Toque("slide sliderNota " + nota, "tap cmdContinuar", "toggle swtSim", "tap cmdContinuar", "type txtSugestao Gostei muito");
            Assert.IsType<MiveVio.Pesquisa.PagePesquisa12>(Ui.Top);
        }

        protected Pesquisa PesquisaFeita() => NoBanco().Pesquisas.Single(p => p.DataHoraPesquisa.HasValue);
    }
}
