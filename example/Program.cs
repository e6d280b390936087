// Plays the Ace host's part for Ace.Analytics, on the stand-in from stubs/: loads the library from
// its manifest, registers a collector as another library would, and reports each argument
// widgetId:interactionName[:data] as a widget would.
using System;
using System.Collections.Generic;
using System.Linq;
using Ace;
using Ace.Analytics;
using Ace.Analytics.Logic.Context;
using Ace.Analytics.Logic.DataCollectors;
using Ace.Analytics.Logic.Interaction;
using Ace.Analytics.Logic.Model;
using Ace.Analytics.Strings;
using Ace.Builder;
using Ace.Container;
using Ace.Core.Notifications;
using Ace.Hosting;
using Ace.Libraries;
using Ace.Manifests;
using Ace.Platform;
using Ace.ResourceLoading;
using Microsoft.Extensions.DependencyInjection;

// The same name is given to a collector configuration below and sent by the host near the end, so
// EchoCollector also runs on the host's own notification.
const string HostNotification = "HostReady";
var host = new AceHost();
var library = typeof(ManifestBuilder).Assembly.GetName();
var manifest = new ManifestBuilder(library.Name, library.Version.ToString(), null).Build();
// The initialiser section, cast and called with the host on the next line, runs before the
// library's reporter is looked up, as in the test fixture.
Console.WriteLine("manifest: " + string.Join(", ", manifest.Keys));
((Action<ILibraryContext>)manifest[ResourceStrings.InitialiserSectionKey()])(host);

// Collectors are resolved from the host container when they run; an unregistered type gives the
// not-resolved error that the factory test checks.
host.Container.AddSingleton<EchoCollector>();
var callbacks = (Dictionary<string, Action<ILibraryManifestProperties, object>>)manifest[ResourceStrings.RegisteredCallbacksKey()];
// With the default arguments, widget-1:open reaches the open collector, and scroll, having no
// collector of its own, falls to the one under DefaultInteractionCollector.
callbacks[ResourceStrings.TelemetrySectionName()](new LibraryManifestLibraryProperties("Example.Collectors", "1.0.0"),
    new List<DataCollectorConfiguration>
    {
        new DataCollectorConfiguration("open", typeof(EchoCollector)),
        new DataCollectorConfiguration(ResourceStrings.DefaultInteractionCollector(), typeof(EchoCollector)),
        new DataCollectorConfiguration(HostNotification, typeof(EchoCollector)),
    });
// Registered before any report so every result prints; a result's Type is the name its collector
// passed to CompletionDelegate.
host.Notifications.Register(ResourceStrings.CollectionResultNotification(), new NotificationObserver(notification =>
    Console.WriteLine($"result {notification.Type}: " + string.Join(", ",
        ((IDictionary<string, object>)notification.Body).Select(entry => entry.Key + "=" + entry.Value)))));

var reporter = host.Container.GetServiceAsT<IUserInteractionReporter>();
foreach (var argument in args.Length > 0 ? args : new[] { "widget-1:open:hello", "widget-2:scroll" })
{
    // A limit of three keeps colons in the data: w:open:a:b splits into w, open and a:b.
    var parts = argument.Split(':', 3);
    var id = parts.Length > 2 ? reporter.ReportWithData(parts[0], parts[1], parts[2]) : reporter.Report(parts[0], parts[1]);
    Console.WriteLine($"reported {parts[1]} from {parts[0]}: {id}");
}

// Sent synchronously, so its result prints before the next line.
host.Notifications.SendNotification(HostNotification, "host started", "host");

Console.WriteLine($"reported an empty name, throwing off: {reporter.Report("widget-3", "")}");
// The library rereads the flag when this change is announced, so the next report throws on the
// same host.
host.Settings.SetSetting(ResourceStrings.ThrowOnErrorSettingName(), true);
try
{
    reporter.Report("widget-3", "");
}
catch (Exception error)
{
    Console.WriteLine("throwing on: " + error.Message);
}

// The first pass adds the resource ace-analytics-web and its id; the second adds only the id,
// since the proxy already holds that resource.
foreach (var holdsPackage in new[] { false, true })
{
    var package = CommonPlatformPackageDefinitions.GetAceAnalyticsPackage("web");
    var services = new ServiceContainer();
    services.AddSingleton<IResourcesProxy>(holdsPackage ? new ResourcesProxy(package.PackageResource) : new ResourcesProxy());
    var appBuilder = new ApplicationBuilder("web", services);
    appBuilder.AddAceAnalytics();
    Console.WriteLine($"AddAceAnalytics, proxy holds the package: {holdsPackage}; resources added: "
        + string.Join(", ", appBuilder.RequiredResources.Resources.Select(resource => resource.PackageResource.Id))
        + "; ids added: " + string.Join(", ", appBuilder.RequiredResources.ResourceIds));
}

/// <summary>
/// For widget-1:open:hello it sends result open with source=widget-1, the reported id and
/// data=hello.
/// </summary>
internal class EchoCollector : IDataCollector
{
    public void Process(IDataCollectorContext context)
    {
        var notification = context.Notification;
        // Reports carry an InteractionReporterModel, as the report test shows; the host
        // notification's string body gives null here, so the id is null and the raw body is echoed
        // as data.
        var model = notification.Body as InteractionReporterModel;
        context.CompletionDelegate(notification.Name, new Dictionary<string, object>
        {
            { "source", notification.Type },
            { "id", model?.InteractionId },
            { "data", model == null ? notification.Body : model.Data },
        });
    }

    public void Dispose()
    {
    }
}
