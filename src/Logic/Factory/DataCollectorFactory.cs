/*
 * Turns a notification name into collector instances. The proxy supplies the collector types
 * registered for the name, and each type is resolved from the service provider and checked to
 * implement IDataCollector. Failures are reported through IErrorUtils, which either throws or
 * returns depending on a setting. When it returns, callers get null or a shorter list.
 */
using System;
using System.Collections.Generic;
using Ace.Analytics.Logic.Model;
using Ace.Analytics.Logic.DataCollectors;
using Ace.Analytics.Logic.Utils;
using Ace.Analytics.Strings;

namespace Ace.Analytics.Logic.Factory
{
    public class DataCollectorFactory : IDataCollectorFactory
    {
        private readonly IDataCollectorProxy _proxy;
        private readonly IErrorUtils _errorUtils;
        private readonly IServiceProvider _container;

        public DataCollectorFactory(IDataCollectorProxy collectorProxy, IErrorUtils errorUtils, IServiceProvider container)
        {
            _proxy = collectorProxy;
            _errorUtils = errorUtils;
            _container = container;
        }

        public List<IDataCollector> GetCollectors(string notificationName)
        {
            // An unregistered name is reported as an error. If ErrorUtils does not throw, the
            // method returns null rather than an empty list.
            if (!_proxy.IsDataCollectorRegisteredForNotification(notificationName))
            {
                _errorUtils.ThrowException(string.Format(ResourceStrings.UnregisteredCollectorFormat(),
                                                                                                            notificationName));
                return null;
            }

            var collectorTypes = _proxy.GetCollectorsForNotification(notificationName);
            var collectors = new List<IDataCollector>();
            // Types that fail to resolve or have the wrong type are dropped. For example, with
            // three registered types of which one cannot be resolved, the list holds the other
            // two, still in registration order.
            foreach (var collectorType in collectorTypes)
            {
                var dataCollector = GetSingleCollectorInstance(collectorType, notificationName);
                if (dataCollector != null)
                {
                    collectors.Add(dataCollector);
                }
            }

            return collectors;
        }

        /// <summary>
        /// Returns null after reporting in two cases: the container has no service for the type, or
        /// the instance does not implement IDataCollector. Both messages are formatted with the
        /// type name and the notification name.
        /// </summary>
        private IDataCollector GetSingleCollectorInstance(Type type, string notificationName)
        {
            var service = _container.GetService(type);
            if (service == null)
            {
                var errorMessage = string.Format(ResourceStrings.CollectorNotResolvedFormat(), type.Name, notificationName);
                _errorUtils.ThrowException(errorMessage);
                return null;
            }

            var dataCollector = service as IDataCollector;
            if (dataCollector == null)
            {
                var errorMessage = string.Format(ResourceStrings.CollectorWrongTypeFormat(), type.Name, notificationName);
                _errorUtils.ThrowException(errorMessage);
                return null;
            }

            return dataCollector;
        }
    }
}
