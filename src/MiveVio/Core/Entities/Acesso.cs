/*
 * Access log entry recording which user, under which profile, performed which menu action and
 * when.
 */
using System;

namespace MiveVio.Core.Entities
{
    public class Acesso : IEntity<string>
    {

        #region Propriedades

        public string Id { get; set; }
        public DateTime DataAcesso { get; set; }
        public Perfil TipoAcesso { get; set; }
        public string UsuarioId { get; set; }
        public MenuAcao MenuAcao { get; set; }
        public string Info { get; set; }

        #endregion Propriedades

        #region Construtores

        /// <summary>
        /// Leaves every property at its default, for code that builds an instance first and sets
        /// properties afterwards.
        /// </summary>
        public Acesso() { }

        /// <summary>
        /// Stamps DataAcesso with local DateTime.Now at construction and leaves Id unset for the
        /// caller or the store to assign; info defaults to an empty string.
        /// </summary>
        public Acesso(Perfil perfil, string usuarioId, MenuAcao menuAcao, string info = "")
        {
            TipoAcesso = perfil;
            UsuarioId = usuarioId;
            DataAcesso = DateTime.Now;
            MenuAcao = menuAcao;
            Info = info;
        }

        #endregion Construtores
    }
}
