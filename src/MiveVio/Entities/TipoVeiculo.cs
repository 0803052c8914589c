/*
 * Vehicle type codes with explicit values starting at 2, so value 0 names no member.
 */
namespace MiveVio.Entities
{
    public enum TipoVeiculo
    {
        City = 2,
        Civic = 3,
        Accord = 4,
        WRV = 5,
        HRV = 6,
        CRV = 7,
        CivicSI = 8,
        CityHB = 9,
        TypeR = 10,
        ZRV = 11
    }
}
