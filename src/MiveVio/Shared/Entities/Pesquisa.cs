/*
 * Survey entity tied to a user through UsuarioId, holding the user's current vehicle, the vehicle
 * type tried and the answers as int codes. A null DataHoraPesquisa marks the survey that
 * Usuario.LerPesquisaAtual returns as the current one. ToString dumps the fields as one bracketed
 * line.
 */
using MiveVio.Core.Entities;
using MiveVio.Entities;
using System;

namespace MiveVio.Shared.Entities
{
    public class Pesquisa : IEntity<string>
    {
        #region Propriedades

        public string Id { get; set; }

        public string UsuarioId { get; set; }

        public string MarcaVeiculoAtual { get; set; }

        public string ModeloVeiculoAtual { get; set; }

        public int AnoVeiculoAtual { get; set; }

        public string CPFVendedor { get; set; }

        /// <summary>
        /// Nullable, so an unset type reads as null rather than 0, which names no TipoVeiculo
        /// member.
        /// </summary>
        public TipoVeiculo? TipoVeiculo { get; set; }

        public string Transmissao { get; set; }

        public string Versao { get; set; }

        public DateTime? DataHoraPesquisa { get; set; }

        public bool SincronizadoPesquisaCRM { get; set; }

        public bool ConheciaVeiculo { get; set; }

        /// <summary>
        /// Answers are stored as int codes here, whereas UsuarioDTO carries these same fields as
        /// strings.
        /// </summary>
        public int MotivoInteresseTestDrive { get; set; }

        public int Dirigibilidade { get; set; }

        public int EspacoInterno { get; set; }

        public int DesempenhoGeral { get; set; }

        public int DesignPainel { get; set; }

        public int Conforto { get; set; }

        public int RecursosTecnologicos { get; set; }

        public int DesignExterno { get; set; }

        public int NotaVeiculo { get; set; }

        public bool ConsideraCompraVeiculo { get; set; }

        public string CriticaSugestao { get; set; }

        #endregion Propriedades

        #region Métodos

        public override string ToString()
        {
            // Placeholders 0 to 21 must match the order of the arguments; a null DataHoraPesquisa
            // or TipoVeiculo is formatted as empty text.
            return string.Format("[Pesquisa: Id={0}, UsuarioId={1}, MarcaVeiculoAtual={2}, ModeloVeiculoAtual={3}, AnoVeiculoAtual={4}, CPFVendedor={5}, TipoVeiculo={6}, Transmissao={7}, Versao={8}, DataHoraPesquisa={9}, ConheciaVeiculo={10}, MotivoInteresseTestDrive={11}, Dirigibilidade={12}, EspacoInterno={13}, DesempenhoGeral={14}, DesignPainel={15}, Conforto={16}, RecursosTecnologicos={17}, DesignExterno={18}, NotaVeiculo={19}, ConsideraCompraVeiculo={20}, CriticaSugestao={21}]", Id, UsuarioId, MarcaVeiculoAtual, ModeloVeiculoAtual, AnoVeiculoAtual, CPFVendedor, TipoVeiculo, Transmissao, Versao, DataHoraPesquisa, ConheciaVeiculo, MotivoInteresseTestDrive, Dirigibilidade, EspacoInterno, DesempenhoGeral, DesignPainel, Conforto, RecursosTecnologicos, DesignExterno, NotaVeiculo, ConsideraCompraVeiculo, CriticaSugestao);
        }

        #endregion Métodos
    }
}
