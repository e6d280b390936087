/*
 * Immutable pair handed to each collector's Process call: the notification that triggered
 * collection and the callback the collector calls with its results. DataCollectorService builds
 * one per collector and passes its own two-argument ProcessNotification as the callback.
 */
using Ace.Analytics.Logic.Delegates;
using Ace.Core.Notifications;

namespace Ace.Analytics.Logic.Context
{
    public class DataCollectorContext : IDataCollectorContext
    {
        private readonly INotification _notification;
        private readonly DataCollectionCompletionDelegate _completionDelegate;

        public INotification Notification
        {
            get { return _notification; }
        }

        public DataCollectionCompletionDelegate CompletionDelegate
        {
            get { return _completionDelegate; }
        }

        public DataCollectorContext(INotification notification, DataCollectionCompletionDelegate completionDelegate)
        {
            _notification = notification;
            _completionDelegate = completionDelegate;
        }
    }
}
