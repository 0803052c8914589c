namespace MiveVio.Core.DTOs
{
    /// <summary>
    /// Enumerador com as Regiões
    /// </summary>
    public enum enRegiao
    {
        /// <summary>
        /// Values start at zero, so an unset enRegiao field reads as Sul.
        /// </summary>
        Sul = 0,
        Sudeste = 1,
        Nordeste = 2,
        CentroOeste = 3,
        Norte = 4
    }
}
