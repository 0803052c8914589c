/*
 * Promoter entity keyed by a string Id and tied to ConcessionariaId; DataCadastro is a DateTime
 * here, while PromotorDTO carries it as a string.
 */
using MiveVio.Core.Entities;
using System;

namespace MiveVio.Shared.Entities
{
    public class Promotor : IEntity<string>
    {
        #region Propriedades

        public string Id { get; set; }

        public string ConcessionariaId { get; set; }

        public string Nome { get; set; }

        public string IPCadastro { get; set; }

        public DateTime DataCadastro { get; set; }

        public bool Ativo { get; set; }

        #endregion Propriedades
    }
}
