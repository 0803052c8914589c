// Stand-in for the MiveVio test-drive back end (the real server can't be had here): routes under /api/.
using System.Text.RegularExpressions;
using MiveVio.BackEnd;
using MiveVio.Core.DTOs;
using MiveVio.Entities;
using MiveVio.Shared.Entities;
using MiveVio.Util;
using Newtonsoft.Json;

Servidor.Criar(args).Run();

namespace MiveVio.BackEnd
{
    using Pesquisa = Shared.Entities.Pesquisa;

    public static class Servidor
    {
        public static WebApplication Criar(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Services.AddSingleton<Banco>();
            var app = builder.Build();
            var banco = app.Services.GetRequiredService<Banco>();

            // The app writes "api//usuario/...": collapse repeated slashes before routing.
            app.Use((ctx, next) =>
            {
                var path = ctx.Request.Path.Value;
                if (path != null && path.Contains("//"))
                {
                    ctx.Request.Path = new PathString(Regex.Replace(path, "/{2,}", "/"));
                }
                return next();
            });
            app.UseRouting();

            var api = app.MapGroup("/api");

            api.MapGet("/usuario/{cpf}", (string cpf) =>
            {
                lock (banco)
                {
                    return Json(banco.Usuario(cpf));
                }
            });

            api.MapPost("/usuario/save", async (HttpRequest req) =>
            {
                var novo = await Ler<Usuario>(req);
                if (novo == null)
                {
                    return Erro("Corpo inválido: esperado um Usuario.");
                }
                var id = (novo.Id ?? "").SomenteNumeros();
                lock (banco)
                {
                    if (banco.Usuarios.ContainsKey(id))
                    {
                        return Erro("Usuário já cadastrado.");
                    }
                    novo.Id = id;
                    novo.Pesquisas ??= new List<Pesquisa>();
                    if (novo.DataHoraCadastro == default)
                    {
                        novo.DataHoraCadastro = DateTime.Now;
                    }
                    banco.Usuarios[id] = novo;
                    return Json(MessageDTO.Executed());
                }
            });

            api.MapPost("/usuario/update", async (HttpRequest req) =>
            {
                var dados = await Ler<Usuario>(req);
                if (dados == null)
                {
                    return Erro("Corpo inválido: esperado um Usuario.");
                }
                lock (banco)
                {
                    var atual = banco.Usuario(dados.Id ?? "");
                    if (atual == null)
                    {
                        return Erro("Usuário não cadastrado.");
                    }
                    dados.Id = atual.Id;
                    dados.Pesquisas = atual.Pesquisas;
                    if (dados.DataHoraCadastro == default)
                    {
                        dados.DataHoraCadastro = atual.DataHoraCadastro;
                    }
                    banco.Usuarios[atual.Id] = dados;
                    return Json(MessageDTO.Executed());
                }
            });

            api.MapPost("/usuario/{cpf}/vendedor/{cpfVendedor}", (string cpf, string cpfVendedor) =>
            {
                lock (banco)
                {
                    var usuario = banco.Usuario(cpf);
                    if (usuario == null)
                    {
                        return Erro("Usuário não cadastrado.");
                    }
                    var vendedor = banco.Vendedor(cpfVendedor);
                    if (vendedor == null || !vendedor.Ativo)
                    {
                        return Erro("Vendedor não encontrado ou inativo.");
                    }
                    usuario.DataInformeVendedor = DateTime.Now;
                    usuario.VendedorId = vendedor.Id;
                    return Json(MessageDTO.Executed());
                }
            });

            api.MapPost("/usuario/{cpf}/post1", (string cpf, string cpfVendedor, string modelo, string versao, string transmissao) =>
            {
                lock (banco)
                {
                    var usuario = banco.Usuario(cpf);
                    if (usuario == null)
                    {
                        return Erro("Usuário não cadastrado.");
                    }
                    var vendedor = banco.Vendedor(cpfVendedor ?? "");
                    if (vendedor == null || !vendedor.Ativo)
                    {
                        return Erro("Vendedor não encontrado ou inativo.");
                    }
                    var pesquisa = usuario.LerPesquisaAtual();
                    if (pesquisa == null)
                    {
                        pesquisa = new Pesquisa { Id = Guid.NewGuid().ToString("N"), UsuarioId = usuario.Id };
                        usuario.Pesquisas.Add(pesquisa);
                    }
                    pesquisa.CPFVendedor = vendedor.Id;
                    pesquisa.TipoVeiculo = (TipoVeiculo)int.Parse(modelo);
                    pesquisa.Versao = versao;
                    pesquisa.Transmissao = transmissao;
                    return Json(MessageDTO.Executed());
                }
            });

            api.MapPost("/usuario/pesquisa", async (HttpRequest req) =>
            {
                var respondida = await Ler<Pesquisa>(req);
                if (respondida == null)
                {
                    return Erro("Corpo inválido: esperada uma Pesquisa.");
                }
                lock (banco)
                {
                    var usuario = banco.Usuario(respondida.UsuarioId ?? "");
                    if (usuario == null)
                    {
                        return Erro("Usuário não cadastrado.");
                    }
                    var aberta = usuario.LerPesquisaAtual();
                    if (aberta != null)
                    {
                        usuario.Pesquisas.Remove(aberta);
                    }
                    if (string.IsNullOrEmpty(respondida.Id))
                    {
                        respondida.Id = aberta?.Id ?? Guid.NewGuid().ToString("N");
                    }
                    respondida.UsuarioId = usuario.Id;
                    respondida.DataHoraPesquisa ??= DateTime.Now;
                    usuario.Pesquisas.Add(respondida);
                    usuario.DataFinalizacaoTD = DateTime.Now;
                    return Json(MessageDTO.Executed());
                }
            });

            api.MapGet("/vendedor/{cpf}", (string cpf) =>
            {
                lock (banco)
                {
                    return Json(banco.Vendedor(cpf));
                }
            });

            api.MapGet("/concessionaria", () =>
            {
                lock (banco)
                {
                    var lista = banco.Concessionarias
                        .Where(c => c.Ativo)
                        .Select(c => new ConcessionariaDTO
                        {
                            Nome = c.Nome,
                            Endereco = $"{c.Endereco} - {c.Bairro}, {c.Cidade}/{c.UF}",
                            Fone = c.Fone,
                            Lat = c.Lat,
                            Lng = c.Lng,
                            KmFromPosition = c.KmFromPosition
                        })
                        .ToList();
                    return Json(lista);
                }
            });

            // Anything else: null for a GET, an Error MessageDTO otherwise (never a canned success).
            app.MapFallback((HttpRequest req) =>
            {
                var corpo = HttpMethods.IsGet(req.Method)
                    ? JsonConvert.SerializeObject(null)
                    : JsonConvert.SerializeObject(MessageDTO.Error($"Rota desconhecida: {req.Method} {req.Path}"));
                return Results.Text(corpo, "application/json", statusCode: StatusCodes.Status404NotFound);
            });

            return app;
        }

        static IResult Json(object valor)
        {
            return Results.Text(JsonConvert.SerializeObject(valor), "application/json");
        }

        static IResult Erro(string motivo)
        {
            return Json(MessageDTO.Error(motivo));
        }

        static async Task<T> Ler<T>(HttpRequest req) where T : class
        {
            using var leitor = new StreamReader(req.Body);
            var texto = await leitor.ReadToEndAsync();
            try
            {
                return JsonConvert.DeserializeObject<T>(texto);
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
