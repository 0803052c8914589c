/*
 * Links a user, by string id, to an event, by integer id, and adds a free-text type.
 */
namespace MiveVio.Core.Entities
{
    public class EventoUsuario : IEntity<int>
    {

        #region Propriedades

        public int Id { get; set; }

        public int EventoId { get; set; }

        public string UsuarioId { get; set; }

        public string Tipo { get; set; }

        #endregion Propriedades

    }
}
