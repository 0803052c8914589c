/*
 * Log row holding a CPF, an optional send time and error text; the nullable time may be left
 * empty.
 */
using System;

namespace MiveVio.Core.Entities
{
    public class LogLead : IEntity<int>
    {

        #region Propriedades

        public int Id { get; set; }

        public string CPF { get; set; }

        public DateTime? DataHoraEnvio { get; set; }

        public string Erro { get; set; }

        #endregion Propriedades

    }
}
