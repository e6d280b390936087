/*
 * Applies the telemetry manifest section. Each DataCollectorConfiguration in the section data is
 * registered, in list order, with the IDataCollectorProxy fetched from ReadonlyContainer.Instance.
 */
using Ace.Analytics.Logic.Model;
using Ace.Container;
using System.Collections.Generic;
using Ace.Library.Build.CompilerServices.Attributes.Manifest;
using Ace.Manifests;

namespace Ace.Analytics.Logic
{
    public class ManifestRegisteredCallbacks
    {
        [ManifestSectionCallback("Telemetry")]
        internal static void ApplyTelemetryRegistrations(ILibraryManifestProperties libraryManifestProperties, object data)
        {
            // data must be a List<DataCollectorConfiguration>; any other type makes the cast
            // throw. An entry with a missing name, a null type or a duplicate is reported by the
            // proxy and skipped when that report does not throw.
            var dataCollectorConfigurations = (List<DataCollectorConfiguration>) data;
            var proxy = GetDataCollectorProxy();
            for (int index = 0, count = dataCollectorConfigurations.GetCount(); index < count; index++)
            {
                var configuration = dataCollectorConfigurations[index];
                proxy.RegisterNewDataCollector(configuration.NotificationName, configuration.CollectorType);
            }
        }

        private static IDataCollectorProxy GetDataCollectorProxy()
        {
            return (IDataCollectorProxy) ReadonlyContainer.Instance.GetInstance(typeof(IDataCollectorProxy));
        }
    }
}
