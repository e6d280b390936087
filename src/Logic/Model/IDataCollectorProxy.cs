/*
 * Contract for the registry mapping notification names to collector types: registration, a
 * presence check and lookup of the types for a name.
 */
using System;
using System.Collections.Generic;

namespace Ace.Analytics.Logic.Model
{
    public interface IDataCollectorProxy
    {
        void RegisterNewDataCollector(string notificationName, Type collectorType);

        bool IsDataCollectorRegisteredForNotification(string notificationName);
        List<Type> GetCollectorsForNotification(string notificationName);
    }
}
