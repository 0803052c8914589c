using Plugin.Settings;
using Plugin.Settings.Abstractions;
using System;

namespace MiveVio.Util
{
    /// <summary>
    /// this is the Settings static class that can be used in your Core solution or in any
    /// of your client applications. All settings are laid out the same exact way with getters
    /// and setters. 
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// Platform key/value store whose values survive app restarts.
        /// </summary>
        private static ISettings AppSettings
        {
            get
            {
                return CrossSettings.Current;
            }
        }
                
        /// <summary>
        /// Returns DateTime.MinValue until a login time has been stored.
        /// </summary>
        public static DateTime DataHoraUltimoLogin
        {
            get { return AppSettings.GetValueOrDefault("dataHoraUltimoLogin_key", DateTime.MinValue); }
            set { AppSettings.AddOrUpdateValue("dataHoraUltimoLogin_key", value); }
        }

        /// <summary>
        /// BaseRepository reads this on every request. A stored value overrides the default.
        /// </summary>
        public static string EnderecoApi
        {
            get { return AppSettings.GetValueOrDefault("enderecoApi_key", "https://testdrive-api.example/api/"); }
            set { AppSettings.AddOrUpdateValue("enderecoApi_key", value); }
        }
    }
}
