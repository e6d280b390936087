/*
 * Contract for a disposable collector that processes one context per call.
 */
using System;
using Ace.Analytics.Logic.Context;

namespace Ace.Analytics.Logic.DataCollectors
{
    public interface IDataCollector : IDisposable
    {
        void Process(IDataCollectorContext context);
    }
}
