using MiveVio.Core.Entities;
using System.Collections.Generic;

namespace MiveVio.Shared.Entities
{
    /// <summary>
    /// Entidade do local - pode ser uma concessionária ou autorizada.
    /// </summary>
    public class Concessionaria : IEntity<string>
    {
        /// <summary>
        /// Id na base de dados.
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Código no AT.
        /// </summary>
        public string CodigoAT { get; set; }

        /// <summary>
        /// Razão social da concessionária.
        /// </summary>
        public string RazaoSocial { get; set; }
        /// <summary>
        /// Nome da concessionária.
        /// </summary>
        public string Nome { get; set; }
        /// <summary>
        /// Endereço da concessionária.
        /// </summary>
        public string Endereco { get; set; }
        /// <summary>
        /// Bairro da concessionária.
        /// </summary>
        public string Bairro { get; set; }
        /// <summary>
        /// Cidade da concessionária.
        /// </summary>
        public string Cidade { get; set; }
        /// <summary>
        /// UF da concessionária
        /// </summary>
        public string UF { get; set; }
        /// <summary>
        /// Fone da concessionária.
        /// </summary>
        public string Fone { get; set; }

        /// <summary>
        /// Non-nullable doubles default to 0, so an unassigned coordinate reads as 0 and cannot be
        /// told apart from a real zero. Vendedores likewise stays null until it is assigned.
        /// </summary>
        public double Lat { get; set; }
        public double Lng { get; set; }
        /// <summary>
        /// Nothing in this class computes or fills this value; it holds 0 until a caller assigns
        /// it.
        /// </summary>
        public double KmFromPosition { get; set; }
        /// <summary>
        /// Lista de vendedores da concessionária.
        /// </summary>
        public List<Vendedor> Vendedores { get; set; }

        /// <summary>
        /// Determina se a concessionária está ativa no CRM.
        /// </summary>
        public bool Ativo { get; set; }
    }
}
