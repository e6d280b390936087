/*
 * Registry mapping notification names to the collector types that run for them. Registration
 * checks its input and rejects a type already listed for the same name. It then appends the type
 * and sends a notification carrying the type and the name, which DataCollectorService uses to
 * start observing that notification. Lookups report unknown names through IErrorUtils and return
 * null when that does not throw.
 */
using System;
using System.Collections.Generic;
using Ace.Analytics.Logic.Utils;
using Ace.Analytics.Strings;
using Ace.Core.Notifications;

namespace Ace.Analytics.Logic.Model
{
    public class DataCollectorProxy : IDataCollectorProxy
    {
        /// <summary>
        /// Keys are notification names, and each list holds distinct types in registration order. A
        /// key is created only right before its first type is added, so no list is empty.
        /// </summary>
        private readonly Dictionary<string, List<Type>> _notificationDataCollectors;
        private readonly INotifier _notifier;
        private readonly IErrorUtils _errorUtils;

        public DataCollectorProxy(INotifier notifier, IErrorUtils errorUtils)
        {
            _notificationDataCollectors = new Dictionary<string, List<Type>>();
            _notifier = notifier;
            _errorUtils = errorUtils;
        }

        public bool IsDataCollectorRegisteredForNotification(string notificationName)
        {
            return _notificationDataCollectors.ContainsKey(notificationName);
        }

        public void RegisterNewDataCollector(string notificationName, Type collectorType)
        {
            if (string.IsNullOrEmpty(notificationName))
            {
                _errorUtils.ThrowException(ResourceStrings.MissingCollectorNotificationError());
                return;
            }

            if (collectorType == null)
            {
                _errorUtils.ThrowException(ResourceStrings.NullCollectorTypeError());
                return;
            }

            // Example: registering A and then B for name N gives [A, B]. Registering A again for N
            // is reported as a duplicate, leaves the list unchanged and sends no notification.
            if (_notificationDataCollectors.ContainsKey(notificationName))
            {
                if (NotificationContainsDataCollector(notificationName, collectorType))
                {
                    _errorUtils.ThrowException(string.Format(ResourceStrings.DuplicateCollectorFormat(),
                        notificationName));
                    return;
                }
            }
            else
            {
                _notificationDataCollectors[notificationName] = new List<Type>();
            }

            // The stored list itself is what GetCollectorsForNotification later returns.
            _notificationDataCollectors[notificationName].Add(collectorType);

            //Specific notification indicating that new collector is registering for specific notification name
            _notifier.SendNotification(ResourceStrings.DataCollectorNotification(),
                                                                                            collectorType,
                                                                                            notificationName);
        }

        /// <summary>
        /// Returns the internal list, not a copy, so a caller that changes it changes the registry.
        /// </summary>
        public List<Type> GetCollectorsForNotification(string notificationName)
        {
            if (!_notificationDataCollectors.ContainsKey(notificationName))
            {
                _errorUtils.ThrowException(string.Format(ResourceStrings.UnregisteredNotificationFormat(),
                                                                                                                            notificationName));
                return null;
            }

            return _notificationDataCollectors[notificationName];
        }

        /// <summary>
        /// Compares types with ==. It is called only after the key is known to exist.
        /// </summary>
        private bool NotificationContainsDataCollector(string notificationName, Type collectorType)
        {
            foreach (var expectedCollectorType in _notificationDataCollectors[notificationName])
            {
                if (expectedCollectorType == collectorType)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
