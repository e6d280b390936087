/*
 * Connects the analytics library to the host. The manifest's initialiser section points at
 * LibraryBootstrap.Initialise, which registers DataCollectorService under an alias and then runs
 * LibraryActivator. The activator builds the service configuration, registers the collector proxy,
 * error utilities, collector factory and interaction reporter as singletons, and after
 * initialisation fetches the running service by name and re-registers it as IInteractionProcessor.
 * The manifest also carries an empty action-services list and a callback map that sends the
 * telemetry section to ManifestRegisteredCallbacks.ApplyTelemetryRegistrations.
 */
using Ace.ActionsIntents.Actions;
using Ace.Analytics.Bootstrap;
using Ace.Analytics.Logic;
using Ace.Analytics.Logic.Configuration;
using Ace.Analytics.Logic.Factory;
using Ace.Analytics.Logic.Interaction;
using Ace.Analytics.Logic.Model;
using Ace.Analytics.Logic.Services;
using Ace.Analytics.Logic.Utils;
using Ace.Analytics.Strings;
using Ace.Container;
using Ace.Core;
using Ace.Core.Services.Register;
using Ace.Libraries;
using Ace.Library.Build.CompilerServices.Attributes;
using Ace.Library.Build.CompilerServices.Attributes.Manifest;
using Ace.Manifests;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;

namespace Ace.Analytics.Bootstrap
{
    internal class LibraryActivator : AbstractLibraryActivator
    {
        protected override void BuildServices()
        {
            base.BuildServices();
            BuildService(new DataCollectorServiceConfiguration());
        }

        /// <summary>
        /// Each interface maps to one shared instance. DataCollectorFactory therefore receives the
        /// same DataCollectorProxy and ErrorUtils that every other consumer of these registrations
        /// gets.
        /// </summary>
        protected override void BeforeInitialise(IServiceCollection containerRegister)
        {
            containerRegister.AddSingleton(typeof(IDataCollectorProxy), typeof(DataCollectorProxy));
            containerRegister.AddSingleton(typeof(IErrorUtils), typeof(ErrorUtils));
            containerRegister.AddSingleton(typeof(IDataCollectorFactory), typeof(DataCollectorFactory));
            containerRegister.AddSingleton(typeof(IUserInteractionReporter), typeof(UserInteractionReporter));
        }

        /// <summary>
        /// The service is looked up by ResourceStrings.ServiceName and cast explicitly. The cast
        /// throws InvalidCastException if that service does not implement IInteractionProcessor.
        /// UserInteractionReporter needs this registration to be constructed.
        /// </summary>
        protected override void AfterInitialise(IServiceProvider serviceProvider)
        {
            var services = serviceProvider.GetServiceAsT<IServiceRegister>();
            var interactionProcessor = (IInteractionProcessor)services.RetrieveService(ResourceStrings.ServiceName());
            Container.RegisterSingleton(typeof(IInteractionProcessor), interactionProcessor);
        }
    }

    internal class LibraryBootstrap
    {
        [RegisterLibraryInitialiser]
        public static void Initialise(ILibraryContext context)
        {
            // The aliased singleton registration is added to the core container first. The
            // activator is then bound to that same container and initialised.
            ServiceRegistration.RegisterServices(context.CoreContext.Container);
            ILibraryActivator activator = new LibraryActivator();
            activator.SetContainer(context.CoreContext.Container);
            activator.Initialise();
        }
    }

    internal static class InitialiserManifestSection
    {
        [ManifestSectionBuilder("Initialiser")]
        internal static Action<ILibraryContext> CreateInitialiserSection()
        {
            return LibraryBootstrap.Initialise;
        }
    }

    internal static class ServiceRegistration
    {
        internal static void RegisterServices(IServiceCollection services)
        {
            services.AddAliasedWithLifetime(typeof(DataCollectorService),
                typeof(DataCollectorService),
                ResourceStrings.ServiceTypeName(),
                LifetimeScopeEnum.Singleton);
        }
    }

    internal static class ActionServicesManifestSection
    {
        [ManifestSectionBuilder("ActionServices")]
        internal static object CreateActionServices()
        {
            return new List<ActionConfiguration>();
        }
    }

    internal static class RegisteredCallbacksManifestSection
    {
        [ManifestSectionBuilder("LibraryRegisteredCallbacks")]
        internal static Dictionary<string, Action<ILibraryManifestProperties, object>> CreateRegisteredCallbacks()
        {
            var callbacks = new Dictionary<string, Action<ILibraryManifestProperties, object>>();
            // The key comes from ResourceStrings.TelemetrySectionName, and the callback registered
            // here casts its data to List<DataCollectorConfiguration>.
            callbacks[ResourceStrings.TelemetrySectionName()] = ManifestRegisteredCallbacks.ApplyTelemetryRegistrations;
            return callbacks;
        }
    }
}

namespace Ace
{
    /// <summary>
    /// _data is filled in two stages. The constructor stores the manifest type, the library
    /// properties and the exports, and Build adds the three section entries and returns the same
    /// dictionary.
    /// </summary>
    internal class ManifestBuilder
    {
        private readonly Dictionary<string, object> _data;

        public ManifestBuilder(string name, string version, object exports)
        {
            _data = new Dictionary<string, object>();
            _data[ResourceStrings.ManifestTypeKey()] = ResourceStrings.ManifestTypeValue();
            _data[ResourceStrings.LibraryPropertiesKey()] = new LibraryManifestLibraryProperties(name, version);
            _data[ResourceStrings.ExportsKey()] = exports;
        }

        [ScriptName(PreserveCase = true)]
        public Dictionary<string, object> Build()
        {
            // The section builders run on every Build call, so each call overwrites these keys
            // with a new action-services list and a new callback map.
            _data[ResourceStrings.InitialiserSectionKey()] = InitialiserManifestSection.CreateInitialiserSection();
            _data[ResourceStrings.ActionServicesKey()] = ActionServicesManifestSection.CreateActionServices();
            _data[ResourceStrings.RegisteredCallbacksKey()] = RegisteredCallbacksManifestSection.CreateRegisteredCallbacks();
            return _data;
        }
    }
}
