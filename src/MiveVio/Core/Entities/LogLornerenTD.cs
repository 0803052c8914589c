/*
 * Log row keyed by an integer Id that records a CPF, an optional timestamp, error text and a
 * free-form flag string.
 */
using System;

namespace MiveVio.Core.Entities
{
    public class LogLornerenTD : IEntity<int>
    {

        #region Propriedades

        public int Id { get; set; }

        public string CPF { get; set; }

        public DateTime? DataHora { get; set; }

        public string Erro { get; set; }

        public string Flag { get; set; }

        #endregion Propriedades

    }
}
