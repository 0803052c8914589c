/*
 * Seller entity whose string Id holds the CPF, linked to ConcessionariaId, with an active flag and
 * the registration IP; ToString lists all five properties in declaration order.
 */
using MiveVio.Core.Entities;

namespace MiveVio.Shared.Entities
{
    public class Vendedor : IEntity<string>
    {
        #region Propriedades

        public string Id { get; set; } //CPF
        public string ConcessionariaId { get; set; }

        public string Nome { get; set; }

        public bool Ativo { get; set; }

        public string IPCadastro { get; set; }

        #endregion Propriedades

        #region Métodos

        public override string ToString()
        {
            return string.Format("[Vendedor: Id={0}, ConcessionariaId={1}, Nome={2}, Ativo={3}, IPCadastro={4}]", Id, ConcessionariaId, Nome, Ativo, IPCadastro);
        }

        #endregion Métodos
    }
}
