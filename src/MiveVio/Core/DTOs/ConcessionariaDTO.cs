/*
 * Holds one dealer's display data: name, address, phone, latitude, longitude and a distance value
 * in kilometres.
 */
namespace MiveVio.Core.DTOs
{
    public class ConcessionariaDTO
    {
        #region Propriedades

        public string Nome { get; set; }

        public string Endereco { get; set; }

        public string Fone { get; set; }

        public double Lat { get; set; }

        public double Lng { get; set; }

        public double KmFromPosition { get; set; }

        #endregion Propriedades
    }
}
