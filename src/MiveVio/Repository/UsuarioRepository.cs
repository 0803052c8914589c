/*
 * Wraps the user endpoints: fetching a user by the given identifier, saving or updating a user,
 * linking a seller by CPF, a first post that carries vehicle details in the query string, and
 * submitting a finished survey. All writes return the server's MessageDTO.
 */
using MiveVio.Core.DTOs;
using MiveVio.Shared.Entities;
using System;
using System.Threading.Tasks;

namespace MiveVio.Repository
{
    public class UsuarioRepository : BaseRepository<Usuario>
    {
        public async Task<Usuario> GetUsuarioPorCPF(string id)
        {
            return await GetAsync($"/usuario/{id}");
        }

        public async Task<MessageDTO> InsertUsuarioAsync(Usuario usuario)
        {
            return await Post($"/usuario/save", usuario);
        }

        public async Task<MessageDTO> UpdateUsuarioAsync(Usuario usuario)
        {
            return await Post($"/usuario/update", usuario);
        }

        public async Task<MessageDTO> PostDataVendedor(Usuario usuario, string cpfVendedor)
        {
            // Sends an empty body, and the seller CPF travels only in the path.
            return await Post($"/usuario/{usuario.Id}/vendedor/{cpfVendedor}");
        }

        public async Task<MessageDTO> SendPost1Async(Usuario usuario, Shared.Entities.Pesquisa p)
        {
            var cpfV = p.CPFVendedor;
            var modelo = (int)p.TipoVeiculo.Value;
            // Version and transmission are escaped, so "1.0 Turbo" becomes "1.0%20Turbo".
            // TipoVeiculo must have a value, or Value throws.
            var versao = Uri.EscapeDataString(p.Versao);
            var transmissao = Uri.EscapeDataString(p.Transmissao);

            var qs = $"cpfVendedor={cpfV}&modelo={modelo}&versao={versao}&transmissao={transmissao}";

            return await Post($"/usuario/{usuario.Id}/post1?{qs}", usuario);
        }

        public async Task<MessageDTO> FinalizaPesquisaAsync(Shared.Entities.Pesquisa pesquisa)
        {
            return await Post($"/usuario/pesquisa", pesquisa);
        }
    }
}
