/*
 * Immutable pairing of a notification name with the collector type to run for it, registered by
 * the telemetry callback.
 */
using System;

namespace Ace.Analytics.Logic.Model
{
    public class DataCollectorConfiguration
    {
        private string _notificationName;
        private Type _collectorType;

        public Type CollectorType
        {
            get { return _collectorType; }
        }

        public string NotificationName
        {
            get { return _notificationName; }
        }

        public DataCollectorConfiguration(string notificationName, Type collectorType)
        {
            _notificationName = notificationName;
            _collectorType = collectorType;
        }
    }
}
