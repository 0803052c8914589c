/*
 * Flat promoter record whose date is kept as a string and whose dealer fields are filled from a
 * join; CpfFormated derives a display form of Id.
 */
using MiveVio.Util;

namespace MiveVio.Core.DTOs
{
    public class PromotorDTO
    {
        #region Propriedades

        public string Id { get; set; }

        public string ConcessionariaId { get; set; }

        public string Nome { get; set; }

        public string IPCadastro { get; set; }

        /// <summary>
        /// This is a string here, unlike the DateTime DataCadastro on the Promotor entity.
        /// </summary>
        public string DataCadastro { get; set; }

        public bool Ativo { get; set; }

        #region Propriedades após join

        public string CodigoAT { get; set; }

        public string RazaoSocial { get; set; }

        public string NomeConcessionaria { get; set; }

        /// <summary>
        /// Computed and never stored: each read passes Id through UtilText.FormataCPF again, so
        /// there is no setter.
        /// </summary>
        public string CpfFormated
        {
            get
            {
                return UtilText.FormataCPF(this.Id);
            }
        }

        #endregion Propriedades após join

        #endregion Propriedades
    }
}
