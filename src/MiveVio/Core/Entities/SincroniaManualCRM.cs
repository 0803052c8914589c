/*
 * Request record for a manual CRM sync, keyed by CPF and stamped with the time it was requested.
 */
using System;

namespace MiveVio.Core.Entities
{
    public class SincroniaManualCRM : IEntity<int>
    {
        #region Construtores

        /// <summary>
        /// This is the only constructor, so callers must supply cpf and cadPesq; DataRequisicao
        /// gets local now, and DataSincronizacaoManual stays null until it is set.
        /// </summary>
        public SincroniaManualCRM(string cpf, string cadPesq, string info = "")
        {
            CPF = cpf;
            CadastroPesquisa = cadPesq;
            DataRequisicao = DateTime.Now;
            Info = info;
        }

        #endregion Construtores

        #region Propriedades

        public int Id { get; set; }
        public string CPF { get; set; }
        public string CadastroPesquisa { get; set; }
        public DateTime DataRequisicao { get; set; }
        public string Info { get; set; }
        public DateTime? DataSincronizacaoManual { get; set; }

        #endregion Propriedades
    }
}
