/*
 * Holds the fixed lookup tables behind the app's pickers. The test-drive models and their versions
 * are keyed by the integer value of TipoVeiculo. The customer's current brand and its models are
 * keyed by brand numbers 1 to 14. GetVeiculo turns a model's display name back into its
 * TipoVeiculo by searching ListaVeiculo's values, so a name shown in a picker can be stored as the
 * enum.
 */
using System.Collections.Generic;
using System.Linq;
using MiveVio.Entities;

namespace MiveVio.Util
{
    /// <summary>
    /// ListaVeiculo and ListaVersoes share the same ten keys, and every model has at least one
    /// version. ListaModelos, however, covers only brands 1 to 12. Brands 13 ("Outros") and 14
    /// ("Não sei") have no entry, so indexing ListaModelos with them throws KeyNotFoundException.
    /// Code that fills the model picker from a chosen brand must check the key first.
    /// </summary>
    public static class Constants
    {
        #region Veículos do test drive

        /// <summary>
        /// Modelos Lorneren: chave = TipoVeiculo.
        /// </summary>
        public static readonly Dictionary<int, string> ListaVeiculo = new Dictionary<int, string>
        {
            { (int)TipoVeiculo.City, "City" },
            { (int)TipoVeiculo.CityHB, "City Hatchback" },
            { (int)TipoVeiculo.Civic, "Civic" },
            { (int)TipoVeiculo.CivicSI, "Civic Si" },
            { (int)TipoVeiculo.TypeR, "Civic Type R" },
            { (int)TipoVeiculo.Accord, "Accord" },
            { (int)TipoVeiculo.WRV, "WR-V" },
            { (int)TipoVeiculo.HRV, "HR-V" },
            { (int)TipoVeiculo.ZRV, "ZR-V" },
            { (int)TipoVeiculo.CRV, "CR-V" }
        };

        /// <summary>
        /// Versões de cada modelo: chave = TipoVeiculo.
        /// </summary>
        public static readonly Dictionary<int, string[]> ListaVersoes = new Dictionary<int, string[]>
        {
            { (int)TipoVeiculo.City, new[] { "DX", "LX", "EX", "EXL" } },
            { (int)TipoVeiculo.CityHB, new[] { "LX", "EX", "EXL", "Touring" } },
            { (int)TipoVeiculo.Civic, new[] { "Sport", "EX", "EXL", "Touring" } },
            { (int)TipoVeiculo.CivicSI, new[] { "Coupé" } },
            { (int)TipoVeiculo.TypeR, new[] { "Type R" } },
            { (int)TipoVeiculo.Accord, new[] { "Touring" } },
            { (int)TipoVeiculo.WRV, new[] { "LX", "EX", "EXL" } },
            { (int)TipoVeiculo.HRV, new[] { "LX", "EX", "EXL", "Touring" } },
            { (int)TipoVeiculo.ZRV, new[] { "Touring" } },
            { (int)TipoVeiculo.CRV, new[] { "EXL", "Touring" } }
        };

        /// <summary>
        /// Finds the model whose display name equals nome exactly and with case sensitivity, then
        /// casts its key back to the enum.
        /// </summary>
        public static TipoVeiculo GetVeiculo(string nome)
        {
            // For example, "Civic Si" yields TipoVeiculo.CivicSI, while "civic si", "Civic SI" or
            // null match no entry. First then throws InvalidOperationException, so nome must be
            // taken unchanged from ListaVeiculo's values.
            return (TipoVeiculo)ListaVeiculo.First(x => x.Value == nome).Key;
        }

        #endregion Veículos do test drive

        #region Veículo atual do cliente

        /// <summary>
        /// Marcas na ordem do picker da pesquisa: 13 = Outros, 14 = Não sei.
        /// </summary>
        public static readonly Dictionary<int, string> ListaMarcas = new Dictionary<int, string>
        {
            { 1, "Citroen" },
            { 2, "Fiat" },
            { 3, "Ford" },
            { 4, "GM" },
            { 5, "Lorneren" },
            { 6, "Hyundai" },
            { 7, "Jeep" },
            { 8, "Nissan" },
            { 9, "Peugeot" },
            { 10, "Renault" },
            { 11, "Toyota" },
            { 12, "VW" },
            { 13, "Outros" },
            { 14, "Não sei" }
        };

        /// <summary>
        /// Modelos de cada marca: chave = marca.
        /// </summary>
        public static readonly Dictionary<int, string[]> ListaModelos = new Dictionary<int, string[]>
        {
            { 1, new[] { "C3", "C4 Cactus", "Aircross", "Outro" } },
            { 2, new[] { "Argo", "Cronos", "Mobi", "Pulse", "Strada", "Toro", "Uno", "Outro" } },
            { 3, new[] { "EcoSport", "Fiesta", "Focus", "Ka", "Ranger", "Territory", "Outro" } },
            { 4, new[] { "Cruze", "Onix", "Prisma", "S10", "Spin", "Tracker", "Outro" } },
            { 5, new[] { "Accord", "City", "Civic", "CR-V", "Fit", "HR-V", "WR-V", "ZR-V", "Outro" } },
            { 6, new[] { "Creta", "HB20", "HB20S", "Tucson", "Outro" } },
            { 7, new[] { "Commander", "Compass", "Renegade", "Outro" } },
            { 8, new[] { "Frontier", "Kicks", "March", "Sentra", "Versa", "Outro" } },
            { 9, new[] { "2008", "208", "3008", "Outro" } },
            { 10, new[] { "Captur", "Duster", "Kwid", "Logan", "Sandero", "Outro" } },
            { 11, new[] { "Corolla", "Corolla Cross", "Etios", "Hilux", "Yaris", "Outro" } },
            { 12, new[] { "Fox", "Gol", "Nivus", "Polo", "T-Cross", "Virtus", "Outro" } }
        };

        #endregion Veículo atual do cliente
    }
}
