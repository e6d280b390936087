// Stand-in for the Ace host's app settings: settings held by name, each change announced by name.
using System;
using System.Collections.Generic;

namespace Ace.Configuration.Sources
{
    public interface IAppSettingsSource
    {
        event Action<string> ApplicationSettingChanged;
        T GetSetting<T>(string settingName);
    }

    public class AppSettingsSource : IAppSettingsSource
    {
        private readonly Dictionary<string, object> _settings = new Dictionary<string, object>();

        public event Action<string> ApplicationSettingChanged;

        public T GetSetting<T>(string settingName)
        {
            object value;
            return _settings.TryGetValue(settingName, out value) ? (T)value : default(T);
        }

        public void SetSetting(string settingName, object value)
        {
            _settings[settingName] = value;
            ApplicationSettingChanged?.Invoke(settingName);
        }
    }
}
