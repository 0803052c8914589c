using MiveVio.Core.Entities;
using System;

namespace MiveVio.Shared.Entities
{
    /// <summary>
    /// Lead captured in the app; the string Id satisfies IEntity&lt;string&gt;. Unassigned values
    /// take the language defaults: int fields (EventoId, Veiculo, TipoInteresse) are 0, booleans
    /// are false and DataHoraCadastro is DateTime.MinValue, none of which can be told apart from a
    /// real value. Only DataHoraEnvio and DataSincroniaLead are nullable, so they alone can show
    /// "not yet happened" as null.
    /// </summary>
    public class Cliente : IEntity<string>
    {
        /// <summary>
        /// Id na base de dados.
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Nome do cliente.
        /// </summary>
        public string Nome { get; set; }
        /// <summary>
        /// Email do cliente.
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// DDD do cliente.
        /// </summary>
        public string DDD { get; set; }
        /// <summary>
        /// Telefone do cliente.
        /// </summary>
        public string Telefone { get; set; }

        /// <summary>
        /// Aceita ser contatado por telefone.
        /// </summary>
        public bool AceitaContatoTelefone { get; set; }

        /// <summary>
        /// Aceita ser contatado por email.
        /// </summary>
        public bool AceitaContatoEmail { get; set; }

        /// <summary>
        /// Data e hora de cadastro.
        /// </summary>
        public DateTime DataHoraCadastro { get; set; }

        /// <summary>
        /// Data e hora que foi enviado o cadastro para o CRM.
        /// </summary>
        public DateTime? DataHoraEnvio { get; set; }

        /// <summary>
        /// Cliente foi sincronizado com o crm.
        /// </summary>
        public bool LeadSincronizado { get; set; }

        /// <summary>
        /// Data que o cliente foi sincronizado com o app.
        /// </summary>
        public DateTime? DataSincroniaLead { get; set; }
        
        /// <summary>
        /// Id da concessionária no app.
        /// </summary>
        public string ConcessionariaId { get; set; }

        /// <summary>
        /// Id do usuário no app.
        /// </summary>
        public string UsuarioId { get; set; }

        /// <summary>
        /// Id do evento em que o cliente foi cadastrado.
        /// </summary>
        public int EventoId { get; set; }

        /// <summary>
        /// Determina se o cliente está cadastrando por um anunciante ou cliente normal.
        /// .CLI = cliente.
        /// .USU = Usuário na concessionária - por exemplo, um vendedor.
        /// </summary>
        public string TipoUsuario { get; set; }

        /// <summary>
        /// Veiculo do cliente.
        /// </summary>
        public int Veiculo { get; set; }

        /// <summary>
        /// Versao do veiculo.
        /// </summary>
        public string Versao { get; set; }

        /// <summary>
        /// Tipo do interesse.
        /// </summary>
        public int TipoInteresse { get; set; }
    }
}
