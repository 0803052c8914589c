/*
 * Looks up one seller by CPF through /vendedor/{cpf} and returns it deserialized as Vendedor.
 */
using MiveVio.Shared.Entities;
using System;
using System.Threading.Tasks;

namespace MiveVio.Repository
{
    public class VendedorRepository : BaseRepository<Vendedor>
    {
        public async Task<Vendedor> Get(string cpf)
        {
            return await GetAsync($"/vendedor/{cpf}");
        }
    }
}
