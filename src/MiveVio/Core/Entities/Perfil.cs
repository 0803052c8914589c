namespace MiveVio.Core.Entities
{
    /// <summary>
    /// Enumerador com os tipos de administradores
    /// </summary>
    public enum Perfil
    {
        /// <summary>
        /// Administrador.
        /// </summary>
        Administrador = 1,

        /// <summary>
        /// Gerente.
        /// </summary>
        Gerente = 2,

        /// <summary>
        /// Vendedor.
        /// </summary>
        Vendedor = 3
    }
}
