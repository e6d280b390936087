/*
 * Decides whether analytics errors throw or are ignored. The flag comes from a boolean app
 * setting, read at construction and read again whenever the source reports a change to that
 * setting. When the flag is false, ThrowException simply returns and callers continue with their
 * fallback values, such as null.
 */
using System;
using Ace.Analytics.Strings;
using Ace.Configuration.Sources;

namespace Ace.Analytics.Logic.Utils
{
    public class ErrorUtils : IErrorUtils
    {
        private IAppSettingsSource _appSettingsSource;
        private bool _shouldThrowException;

        public ErrorUtils(IAppSettingsSource appSettingsSource)
        {
            // Without a settings source the flag keeps its default of false, so every error is
            // ignored and no change handler is attached.
            if (appSettingsSource == null)
            {
                return;
            }

            _appSettingsSource = appSettingsSource;
            _shouldThrowException = ShouldThrowException();
            _appSettingsSource.ApplicationSettingChanged += UpdateSetting;
        }

        public void ThrowException(string message)
        {
            if (!_shouldThrowException)
            {
                return;
            }

            throw new Exception(message);
        }

        private void UpdateSetting(string settingName)
        {
            // Changes to any other setting leave the flag as it is.
            if (settingName != ResourceStrings.ThrowOnErrorSettingName())
            {
                return;
            }

            _shouldThrowException = ShouldThrowException();
        }

        private bool ShouldThrowException()
        {
            return _appSettingsSource.GetSetting<bool>(ResourceStrings.ThrowOnErrorSettingName());
        }
    }
}
