/*
 * Contract for turning a notification name into its list of collectors.
 */
using System.Collections.Generic;
using Ace.Analytics.Logic.DataCollectors;

namespace Ace.Analytics.Logic.Factory
{
    public interface IDataCollectorFactory {
        List<IDataCollector> GetCollectors(string notificationName);
    }
}
