/*
 * Checks Ace.Analytics through the same path a host and other libraries use: each test gets a
 * fresh host with the manifest built and its initialiser run, two recording collectors registered
 * as container instances, and every collection result recorded. Collectors are registered by
 * calling the telemetry section callback, then the tests drive the reporter or the notification
 * center and check what each collector saw and which results were sent. Error tests run each
 * failing call first with throw-on-error off, where it must pass silently, then after setting it,
 * where it must throw. The private classes at the end record notifications, complete with a null
 * result, or fail to be collectors.
 */
using System;
using System.Collections.Generic;
using Ace;
using Ace.Analytics;
using Ace.Analytics.Logic.Context;
using Ace.Analytics.Logic.DataCollectors;
using Ace.Analytics.Logic.Interaction;
using Ace.Analytics.Logic.Model;
using Ace.Analytics.Logic.Services;
using Ace.Analytics.Logic.Utils;
using Ace.Analytics.Strings;
using Ace.Builder;
using Ace.Configuration.Sources;
using Ace.Container;
using Ace.Core.Notifications;
using Ace.Core.Services.Register;
using Ace.Hosting;
using Ace.Libraries;
using Ace.Manifests;
using Ace.Platform;
using Ace.ResourceLoading;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

// The host's container is one static instance, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ace.Analytics.Tests
{
    public class AnalyticsTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test has its own host, manifest,
        /// collectors and result list.
        /// </summary>
        private readonly AceHost _host = new AceHost();
        private readonly Dictionary<string, object> _manifest;
        private readonly RecordingCollector _collector = new RecordingCollector();
        private readonly OtherCollector _otherCollector = new OtherCollector();
        private readonly List<INotification> _results = new List<INotification>();

        public AnalyticsTests()
        {
            _manifest = new ManifestBuilder("Tests", "1.0.0", null).Build();
            ((Action<ILibraryContext>)_manifest[ResourceStrings.InitialiserSectionKey()])(_host);
            // Registering these instances means the collector the library resolves is this very
            // object, so assertions on Seen observe its calls.
            _host.Container.RegisterSingleton(typeof(RecordingCollector), _collector);
            _host.Container.RegisterSingleton(typeof(OtherCollector), _otherCollector);
            // Every result notification is appended in the order it is sent.
            _host.Notifications.Register(ResourceStrings.CollectionResultNotification(), new NotificationObserver(_results.Add));
        }

        /// <summary>
        /// Looked up on each use from the live container rather than held.
        /// </summary>
        private IUserInteractionReporter Reporter => _host.Container.GetServiceAsT<IUserInteractionReporter>();

        /// <summary>
        /// Acts as another library's manifest would; a test may call it more than once, and a later
        /// call is checked against names registered earlier.
        /// </summary>
        private void RegisterCollectors(params DataCollectorConfiguration[] configurations)
        {
            var callbacks = (Dictionary<string, Action<ILibraryManifestProperties, object>>)_manifest[ResourceStrings.RegisteredCallbacksKey()];
            callbacks[ResourceStrings.TelemetrySectionName()](new LibraryManifestLibraryProperties("Collectors", "1.0.0"),
                new List<DataCollectorConfiguration>(configurations));
        }

        private void ThrowOnError()
        {
            _host.Settings.SetSetting(ResourceStrings.ThrowOnErrorSettingName(), true);
        }

        [Fact]
        public void StartBuildsTheManifestAndRegistersTheServiceAsProcessor()
        {
            // Sequence equality, so both the six keys and their order are checked.
            Assert.Equal(new[]
            {
                ResourceStrings.ManifestTypeKey(), ResourceStrings.LibraryPropertiesKey(), ResourceStrings.ExportsKey(),
                ResourceStrings.InitialiserSectionKey(), ResourceStrings.ActionServicesKey(), ResourceStrings.RegisteredCallbacksKey(),
            }, _manifest.Keys);
            Assert.NotNull(Reporter);
            var service = _host.Container.GetServiceAsT<IServiceRegister>().RetrieveService(ResourceStrings.ServiceName());
            Assert.IsType<DataCollectorService>(service);
            // The same object is held as the named service and answers IInteractionProcessor, so
            // the service that keeps the collectors also processes interactions.
            Assert.Same(service, _host.Container.GetServiceAsT<IInteractionProcessor>());
        }

        [Fact]
        public void TelemetrySectionRegistersEachCollectorTypeOncePerName()
        {
            // With throw-on-error off, the same name and type twice in one call still gives one
            // collector run per report.
            RegisterCollectors(new DataCollectorConfiguration("open", typeof(RecordingCollector)),
                new DataCollectorConfiguration("open", typeof(RecordingCollector)));

            Reporter.Report("widget", "open");

            Assert.Single(_collector.Seen);
        }

        [Fact]
        public void ReportHandsTheInteractionToItsCollectorAndSendsTheResultOn()
        {
            RegisterCollectors(new DataCollectorConfiguration("open", typeof(RecordingCollector)));

            var id = Reporter.ReportWithData("widget", "open", "data");

            var notification = Assert.Single(_collector.Seen);
            var model = (InteractionReporterModel)notification.Body;
            // The reporter's returned id, as a string, is the InteractionId the collector sees.
            Assert.Equal(id.ToString(), model.InteractionId);
            // A report's notification Type is the widget id and its Name the interaction name.
            Assert.Equal("widget", notification.Type);
            Assert.Equal("data", model.Data);
            var result = Assert.Single(_results);
            Assert.Equal("open", result.Type);
            // The result is sent under the interaction name with the very dictionary the collector
            // built as its body.
            Assert.Same(_collector.Results[0], result.Body);
        }

        [Fact]
        public void ReportFallsBackToTheUniversalCollector()
        {
            RegisterCollectors(new DataCollectorConfiguration("open", typeof(RecordingCollector)),
                new DataCollectorConfiguration(ResourceStrings.DefaultInteractionCollector(), typeof(OtherCollector)));

            // scroll has no collector of its own, so only the one under
            // DefaultInteractionCollector runs, and it sees the interaction name scroll.
            Reporter.Report("widget", "scroll");

            Assert.Empty(_collector.Seen);
            Assert.Equal("scroll", Assert.Single(_otherCollector.Seen).Name);
        }

        [Fact]
        public void HostNotificationRunsEachOfItsCollectorsOnce()
        {
            RegisterCollectors(new DataCollectorConfiguration("HostReady", typeof(RecordingCollector)),
                new DataCollectorConfiguration("HostReady", typeof(OtherCollector)));

            // Two collector types under one host notification each run once with the raw body, and
            // each completion sends its own result, hence two results.
            _host.Notifications.SendNotification("HostReady", "body", "host");

            Assert.Equal("body", Assert.Single(_collector.Seen).Body);
            Assert.Single(_otherCollector.Seen);
            Assert.Equal(2, _results.Count);
        }

        [Fact]
        public void ErrorsAreDroppedUntilThrowOnErrorIsSetAtRunTime()
        {
            RegisterCollectors(new DataCollectorConfiguration("open", typeof(RecordingCollector)),
                new DataCollectorConfiguration("close", typeof(NullResultCollector)));
            // Registered after the configurations, which works because collectors are resolved at
            // report time.
            _host.Container.RegisterSingleton(typeof(NullResultCollector), new NullResultCollector());
            // Expected message to failing call: a null result from close, an empty interaction
            // name, an empty notification name, a null collector type, and open registered again
            // after the first call above.
            var failures = new Dictionary<string, Action>
            {
                { string.Format(ResourceStrings.MissingCollectionErrorFormat(), "close"), () => Reporter.Report("widget", "close") },
                { ResourceStrings.MissingInteractionNameError(), () => Reporter.Report("widget", "") },
                { ResourceStrings.MissingCollectorNotificationError(), () => RegisterCollectors(new DataCollectorConfiguration("", typeof(RecordingCollector))) },
                { ResourceStrings.NullCollectorTypeError(), () => RegisterCollectors(new DataCollectorConfiguration("open", null)) },
                { string.Format(ResourceStrings.DuplicateCollectorFormat(), "open"), () => RegisterCollectors(new DataCollectorConfiguration("open", typeof(RecordingCollector))) },
            };

            foreach (var failure in failures)
            {
                failure.Value();
            }

            // With throw-on-error off, no failure reaches the open collector and none sends a
            // result, including close, whose null result is dropped.
            Assert.Empty(_collector.Seen);
            Assert.Empty(_results);
            ThrowOnError();
            foreach (var failure in failures)
            {
                // Assert.Throws needs the exact Exception type, not a subclass; the duplicate call
                // fails again because the first open registration remains.
                Assert.Equal(failure.Key, Assert.Throws<Exception>(failure.Value).Message);
            }
        }

        [Fact]
        public void ErrorUtilsRereadsOnlyTheThrowOnErrorSetting()
        {
            var settings = new SilentSettings();
            var errorUtils = new ErrorUtils(settings);
            // Set after construction, so the error utility still holds false until the flag is
            // reread.
            settings.Value = true;

            settings.Announce("another setting");
            // Must not throw: a change to any other setting leaves the held flag as it was.
            errorUtils.ThrowException("message");
            settings.Announce(ResourceStrings.ThrowOnErrorSettingName());

            Assert.Equal("message", Assert.Throws<Exception>(() => errorUtils.ThrowException("message")).Message);
        }

        [Fact]
        public void FactoryRejectsUnresolvedAndNonCollectorTypes()
        {
            // Registered, so it resolves, but it is no collector; UnregisteredCollector is never
            // registered and so does not resolve.
            _host.Container.AddSingleton<NotACollector>();
            RegisterCollectors(new DataCollectorConfiguration("open", typeof(UnregisteredCollector)),
                new DataCollectorConfiguration("scroll", typeof(NotACollector)));
            Reporter.Report("widget", "open");
            Reporter.Report("widget", "scroll");
            // Both reports above were dropped silently; only the repeats below throw.
            ThrowOnError();

            // The format takes the type name and the interaction name, here UnregisteredCollector
            // and open.
            Assert.Equal(string.Format(ResourceStrings.CollectorNotResolvedFormat(), nameof(UnregisteredCollector), "open"),
                Assert.Throws<Exception>(() => Reporter.Report("widget", "open")).Message);
            Assert.Equal(string.Format(ResourceStrings.CollectorWrongTypeFormat(), nameof(NotACollector), "scroll"),
                Assert.Throws<Exception>(() => Reporter.Report("widget", "scroll")).Message);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AddAceAnalyticsAddsTheResourceOnlyWhenTheProxyLacksIt(bool proxyHoldsPackage)
        {
            var package = CommonPlatformPackageDefinitions.GetAceAnalyticsPackage("web");
            var services = new ServiceContainer();
            // The proxy either holds the package resource, id ace-analytics-web, or nothing.
            services.AddSingleton<IResourcesProxy>(proxyHoldsPackage ? new ResourcesProxy(package.PackageResource) : new ResourcesProxy());
            var appBuilder = new ApplicationBuilder("web", services);

            appBuilder.AddAceAnalytics();

            // The package definition is added only when the proxy lacks its resource, while the id
            // is added in both cases.
            Assert.Equal(proxyHoldsPackage ? 0 : 1, appBuilder.RequiredResources.Resources.Count);
            Assert.Equal(new[] { package.PackageResource.Id }, appBuilder.RequiredResources.ResourceIds);
        }

        /// <summary>
        /// Each completion sends a fresh dictionary holding how many notifications were seen so
        /// far, so the first gives seen=1, and keeps it in Results for identity checks.
        /// </summary>
        private class RecordingCollector : IDataCollector
        {
            public List<INotification> Seen { get; } = new List<INotification>();
            public List<IDictionary<string, object>> Results { get; } = new List<IDictionary<string, object>>();

            public void Process(IDataCollectorContext context)
            {
                Seen.Add(context.Notification);
                Results.Add(new Dictionary<string, object> { { "seen", Seen.Count } });
                context.CompletionDelegate(context.Notification.Name, Results[Results.Count - 1]);
            }

            public void Dispose()
            {
            }
        }

        /// <summary>
        /// A distinct type, so the container and the library tell it apart from RecordingCollector
        /// while it records the same way.
        /// </summary>
        private class OtherCollector : RecordingCollector
        {
        }

        /// <summary>
        /// Completes with a null result, which the library treats as a missing collection for that
        /// name.
        /// </summary>
        private class NullResultCollector : IDataCollector
        {
            public void Process(IDataCollectorContext context)
            {
                context.CompletionDelegate(context.Notification.Name, null);
            }

            public void Dispose()
            {
            }
        }

        /// <summary>
        /// Never registered in the container, to produce the not-resolved error.
        /// </summary>
        private class UnregisteredCollector : RecordingCollector
        {
        }

        /// <summary>
        /// Implements no collector interface, to produce the wrong-type error.
        /// </summary>
        private class NotACollector
        {
        }

        /// <summary>
        /// Answers Value for every setting name and announces a change only when a test calls
        /// Announce, so a test decides when the flag is reread.
        /// </summary>
        private class SilentSettings : IAppSettingsSource
        {
            public bool Value { get; set; }

            public event Action<string> ApplicationSettingChanged;

            public T GetSetting<T>(string settingName)
            {
                return (T)(object)Value;
            }

            public void Announce(string settingName)
            {
                ApplicationSettingChanged(settingName);
            }
        }
    }
}
