/*
 * Drives data collection. When the collector-registration notification arrives, the service
 * registers itself as an observer for that notification's Type, once per value. Any other
 * notification it handles is matched to collectors through the factory. Each collector gets a
 * context whose callback republishes the collector's result as a collection-result notification.
 * Interactions reported through IInteractionProcessor take the same path; when an interaction name
 * has no collectors, the service uses the default interaction collector name instead.
 */
using System.Collections.Generic;
using Ace.Analytics.Logic.Context;
using Ace.Analytics.Logic.Delegates;
using Ace.Analytics.Logic.Factory;
using Ace.Analytics.Logic.Model;
using Ace.Analytics.Logic.DataCollectors;
using Ace.Analytics.Logic.Utils;
using Ace.Analytics.Strings;
using Ace.Core.Notifications;
using Ace.Core.Services;
using Ace.Library.Build.CompilerServices.Attributes;

namespace Ace.Analytics.Logic.Services
{
    [RegisterType("lLrky")]
    public class DataCollectorService : BaseService
                                        , IInteractionProcessor
    {
        private const string SERVICE_NAME = "DataCollectorService";

        private readonly IDataCollectorFactory _dataCollectorFactory;
        private readonly INotifier _notifier;
        private readonly IErrorUtils _errorUtils;
        private readonly INotificationObserverRegistry _notificationObserverRegistry;
        /// <summary>
        /// Types this service already observes. Entries are only ever added, so each type is
        /// registered with the observer registry at most once.
        /// </summary>
        private List<string> _registeredNotifications = new List<string>();

        public DataCollectorService(IDataCollectorFactory dataCollectorFactory,
                                    INotifier notifier,
                                    IErrorUtils errorUtils,
                                    INotificationObserverRegistry notificationObserverRegistry)
                : base(ResourceStrings.ServiceName(), null)
        {
            _dataCollectorFactory = dataCollectorFactory;
            _notifier = notifier;
            _errorUtils = errorUtils;
            _notificationObserverRegistry = notificationObserverRegistry;
        }

        protected override void SetNotificationMap()
        {
            base.SetNotificationMap();

            // Adds the collector-registration notification to the map, with
            // NotificationHandlerDelegate as its handler.
            AddNotification(ResourceStrings.DataCollectorNotification(), NotificationHandlerDelegate);
        }

        /// <summary>
        /// An empty Type is reported through IErrorUtils. A Type already in
        /// _registeredNotifications is skipped, so several collectors registering for the same name
        /// lead to a single observer registration.
        /// </summary>
        private void NotificationHandlerDelegate(INotification notification)
        {
            if (string.IsNullOrEmpty(notification.Type))
            {
                _errorUtils.ThrowException(ResourceStrings.MissingNotificationTypeError());
                return;
            }
            
            if (_registeredNotifications.Contains(notification.Type))
            {
                return;
            }

            _notificationObserverRegistry.Register(notification.Type, this);
            _registeredNotifications.Add(notification.Type);
        }

        public override void HandleNotification(INotification notification)
        {
            base.HandleNotification(notification);

            // The registration notification also reaches this method. It returns after the base
            // handling so that notification is not treated as a collection request.
            if (notification.Name == ResourceStrings.DataCollectorNotification())
            {
                return;
            }

            // notification.Name selects the collectors. A null or empty result is reported by the
            // three-argument ProcessNotification.
            ProcessNotification(notification.Name, notification, GetDataCollectors(notification.Name));
        }

        /// <summary>
        /// Completion callback given to every collector. It checks the activity name and the
        /// result, then sends the collection-result notification with both.
        /// </summary>
        private void ProcessNotification(string notificationName, IDictionary<string, object> notificationResult)
        {
            if (string.IsNullOrEmpty(notificationName))
            {
                _errorUtils.ThrowException(ResourceStrings.MissingActivityNameError());
                return;
            }

            if (notificationResult == null)
            {
                _errorUtils.ThrowException(string.Format(ResourceStrings.MissingCollectionErrorFormat(),
                                                                                                                    notificationName));
                return;
            }

            _notifier.SendNotification(ResourceStrings.CollectionResultNotification(),
                                                                                                notificationResult,
                                                                                                notificationName);
        }

        public void ProcessInteraction(string widgetId, string interactionName, InteractionReporterModel interactionReporterModel)
        {
            if (string.IsNullOrEmpty(interactionName))
            {
                _errorUtils.ThrowException(ResourceStrings.MissingInteractionNameError());
                return;
            }

            // Collectors for the interaction name are looked up first, and the default collector
            // name is used only when that lookup gives null or an empty list. The factory reports
            // an unregistered name through IErrorUtils, so when throwing is enabled the first
            // lookup throws before the fallback is reached.
            var collectors = GetDataCollectors(interactionName);
            // The notification carries the interaction name, the model and the widget id.
            var collectorNotification = new Notification(interactionName, interactionReporterModel, widgetId);
            if (collectors.IsNullOrEmpty())
            {
                collectors = GetDataCollectors(ResourceStrings.DefaultInteractionCollector());
            }

            ProcessNotification(interactionName,
                                                        collectorNotification,
                                                        collectors);
        }

        private void ProcessNotification(string notificationName,
                                                                    INotification notification,
                                                                    List<IDataCollector> collectors)
        {
            // If both lookups gave nothing, this is where the missing collectors are reported.
            if (collectors.IsNullOrEmpty())
            {
                _errorUtils.ThrowException(string.Format(ResourceStrings.NoCollectorsForNotificationFormat(),
                                                                            notificationName));
                return;
            }

            foreach (var collector in collectors)
            {
                // Collectors run in factory order, which is their registration order. Each gets
                // its own context around the same notification and reports back through the
                // two-argument overload.
                collector.Process(new DataCollectorContext(notification, ProcessNotification));
            }
        }

        private List<IDataCollector> GetDataCollectors(string notificationName)
        {
            return _dataCollectorFactory.GetCollectors(notificationName);
        }
    }
}
