/*
 * Carries a seller's CPF and name together with an integer count, as plain settable data.
 */
namespace MiveVio.Core.DTOs
{
    public class AcessoVendedorDTO
    {
        #region Propriedades

        public string CPF { get; set; }

        public string Nome { get; set; }

        public int Quantidade { get; set; }

        #endregion Propriedades
    }
}
