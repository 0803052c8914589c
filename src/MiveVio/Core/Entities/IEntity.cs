/*
 * Gives entities a settable Id whose key type each implementer chooses.
 */
namespace MiveVio.Core.Entities
{
    public interface IEntity<T>
    {
        T Id { get; set; }
    }
}
