// Stand-in for Xam.Plugins.Settings (no registry serves it here): the app's settings, kept in memory while it runs.
using System;
using System.Collections.Generic;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        DateTime GetValueOrDefault(string key, DateTime defaultValue, string fileName = null);
        string GetValueOrDefault(string key, string defaultValue, string fileName = null);
        bool AddOrUpdateValue(string key, DateTime value, string fileName = null);
        bool AddOrUpdateValue(string key, string value, string fileName = null);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new MemorySettings();

        class MemorySettings : ISettings
        {
            /// <summary>
            /// Unlike the plugin, which stores values in the platform's preferences so they outlast
            /// the app, this dictionary is lost when the process ends, and every fileName argument
            /// is ignored.
            /// </summary>
            readonly Dictionary<string, object> values = new Dictionary<string, object>();

            public DateTime GetValueOrDefault(string key, DateTime defaultValue, string fileName = null) => Get(key, defaultValue);
            public string GetValueOrDefault(string key, string defaultValue, string fileName = null) => Get(key, defaultValue);
            public bool AddOrUpdateValue(string key, DateTime value, string fileName = null) => Set(key, value);
            public bool AddOrUpdateValue(string key, string value, string fileName = null) => Set(key, value);

            T Get<T>(string key, T defaultValue)
            {
                lock (values)
                    return values.TryGetValue(key, out var v) ? (T)v : defaultValue;
            }

            bool Set(string key, object value)
            {
                lock (values)
                    values[key] = value;
                return true;
            }
        }
    }
}
