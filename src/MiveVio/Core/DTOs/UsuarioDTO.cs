/*
 * Flattened view of a user joined with survey answers and dealer data; the rating fields are
 * strings here while Pesquisa keeps them as ints, and optional milestones are nullable DateTimes.
 */
using System;

namespace MiveVio.Core.DTOs
{
    public class UsuarioDTO
    {
        #region Propriedades

        public string CPF { get; set; }

        public string Nome { get; set; }

        public string Email { get; set; }

        public string Telefone { get; set; }

        public bool AceitaContatoTelefone { get; set; }

        public bool AceitaContatoEmail { get; set; }

        public DateTime DataHoraCadastro { get; set; }

        /// <summary>
        /// Null means the step has not happened; DataHoraCadastro above is non-nullable and stays
        /// DateTime.MinValue if never set.
        /// </summary>
        public DateTime? DataInformeVendedor { get; set; }

        public DateTime? DataFinalizacaoTD { get; set; }

        public DateTime? DataHoraPesquisa { get; set; }

        public string CPFVendedor { get; set; }

        public string NomeConcessionaria { get; set; }

        public string CodigoConcessionaria { get; set; }

        public string CidadeConcessionaria { get; set; }

        public string UF { get; set; }

        public string Regiao { get; set; }

        public bool ConheciaVeiculo { get; set; }

        public string MotivoInteresseTestDrive { get; set; }

        public string Dirigibilidade { get; set; }

        public string EspacoInterno { get; set; }

        public string DesempenhoGeral { get; set; }

        public string DesignPainel { get; set; }

        public string Conforto { get; set; }

        public string RecursosTecnologicos { get; set; }

        public string DesignExterno { get; set; }

        /// <summary>
        /// NotaVeiculo stays an int, matching Pesquisa.NotaVeiculo, so it needs no text conversion,
        /// unlike the other rating fields.
        /// </summary>
        public int NotaVeiculo { get; set; }

        public bool ConsideraCompraVeiculo { get; set; }

        public string CriticaSugestao { get; set; }

        #endregion Propriedades
    }
}
