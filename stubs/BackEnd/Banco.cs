// Stand-in for the MiveVio test-drive back end (the real server can't be had here): the in-memory store.
using MiveVio.Shared.Entities;
using MiveVio.Util;
using Newtonsoft.Json;

namespace MiveVio.BackEnd
{
    /// <summary>
    /// Users, dealers and sellers kept in memory while the server runs.
    /// Dealers and sellers come from concessionarias.json beside the binaries.
    /// Callers lock on the instance before reading or changing it.
    /// </summary>
    public class Banco
    {
        public const string Arquivo = "concessionarias.json";

        public Dictionary<string, Usuario> Usuarios { get; } = new Dictionary<string, Usuario>();

        public List<Concessionaria> Concessionarias { get; }

        public Banco()
        {
            var caminho = Path.Combine(AppContext.BaseDirectory, Arquivo);
            if (!File.Exists(caminho))
            {
                throw new FileNotFoundException($"Data file not found: {caminho}", caminho);
            }

            Concessionarias = JsonConvert.DeserializeObject<List<Concessionaria>>(File.ReadAllText(caminho))
                ?? new List<Concessionaria>();
            foreach (var c in Concessionarias)
            {
                c.Vendedores ??= new List<Vendedor>();
            }
        }

        public Usuario Usuario(string cpf)
        {
            Usuarios.TryGetValue(cpf.SomenteNumeros(), out var usuario);
            return usuario;
        }

        public Vendedor Vendedor(string cpf)
        {
            var id = cpf.SomenteNumeros();
            return Concessionarias.SelectMany(c => c.Vendedores).FirstOrDefault(v => v.Id == id);
        }
    }
}
