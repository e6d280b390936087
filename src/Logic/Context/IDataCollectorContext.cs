/*
 * Read-only view of what a collector receives: the triggering notification and its completion
 * callback.
 */
using Ace.Analytics.Logic.Delegates;
using Ace.Core.Notifications;

namespace Ace.Analytics.Logic.Context
{
    public interface IDataCollectorContext
    {
        INotification Notification { get; }
        DataCollectionCompletionDelegate CompletionDelegate { get; }
    }
}
