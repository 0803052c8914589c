/*
 * User entity holding contact data, consent flags, sync and milestone dates, a seller link through
 * VendedorId, and a list of Pesquisa surveys. The constructor creates an empty list, so Pesquisas
 * is not null unless it is reassigned. LerPesquisaAtual scans that list for the first survey that
 * has no DataHoraPesquisa.
 */
using MiveVio.Core.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MiveVio.Shared.Entities
{
    public class Usuario : IEntity<string>
    {
        #region Propriedades

        public string Id { get; set; }

        public string Nome { get; set; }

        public DateTime DataNascimento { get; set; }

        public string Sexo { get; set; }

        public string Email { get; set; }

        public string DDD { get; set; }

        public string Telefone { get; set; }

        public bool AceitaContatoTelefone { get; set; }

        public bool AceitaContatoEmail { get; set; }

        public DateTime DataHoraCadastro { get; set; }

        public bool SincronizadoCadastroCRM { get; set; }

        public DateTime? DataSincroniaCadastro { get; set; }

        public DateTime? DataInformeVendedor { get; set; }

        public string VendedorId { get; set; }

        public DateTime? DataFinalizacaoTD { get; set; }

        /// <summary>
        /// This is the only property here marked with IgnoreAttributeLorneren.
        /// </summary>
        [IgnoreAttributeLorneren]
        public List<Pesquisa> Pesquisas { get; set; }

        /// <summary>
        /// Static readonly field, so it belongs to the type and is shared by every instance, not
        /// stored per instance.
        /// </summary>
        public static readonly DateTime DATA_VAZIA = new DateTime(1900, 1, 1);

        #endregion Propriedades

        #region Construtores

        public Usuario()
        {
            Pesquisas = new List<Pesquisa>();
        }

        #endregion Construtores

        #region Métodos

        /// <summary>
        /// Returns the first survey, in list order, whose DataHoraPesquisa is null, or null if the
        /// list is empty or every survey has a time; for example, [timed, untimed A, untimed B]
        /// yields A.
        /// </summary>
        public Pesquisa LerPesquisaAtual()
        {
            return (Pesquisas.FirstOrDefault(x => !x.DataHoraPesquisa.HasValue));
        }

        public override string ToString()
        {
            return string.Format("[Usuario: Id={0}, Nome={1}, DataNascimento={2}, Sexo={3}, Email={4}, DDD={5}, Telefone={6}, AceitaContatoTelefone={7}, AceitaContatoEmail={8}, DataHoraCadastro={9}, SincronizadoCadastroCRM={10}, DataSincroniaCadastro={11}, Pesquisas={12}]", Id, Nome, DataNascimento, Sexo, Email, DDD, Telefone, AceitaContatoTelefone, AceitaContatoEmail, DataHoraCadastro, SincronizadoCadastroCRM, DataSincroniaCadastro, Pesquisas);
        }

        #endregion Métodos
    }
}
