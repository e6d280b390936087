/*
 * Callback signature collectors use to report a result dictionary under an activity name.
 */
using System.Collections.Generic;

namespace Ace.Analytics.Logic.Delegates
{
    public delegate void DataCollectionCompletionDelegate(string activityName, IDictionary<string, object> collectionResult);
}
