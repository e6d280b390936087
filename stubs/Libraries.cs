// Stand-in for the Ace host's library loading: the context a library is started with, its
// activator, and the manifest types a library's sections use.
using System;
using System.Collections.Generic;
using Ace.Container;
using Ace.Core.Notifications;
using Ace.Core.Services;
using Ace.Core.Services.Register;
using Microsoft.Extensions.DependencyInjection;

namespace Ace.Libraries
{
    public class CoreContext
    {
        public CoreContext(ServiceContainer container)
        {
            Container = container;
        }

        public ServiceContainer Container { get; }
    }

    public interface ILibraryContext
    {
        CoreContext CoreContext { get; }
    }

    public interface ILibraryActivator
    {
        void SetContainer(ServiceContainer container);
        void Initialise();
    }

    public abstract class AbstractLibraryActivator : ILibraryActivator
    {
        private readonly List<ServiceConfiguration> _serviceConfigurations = new List<ServiceConfiguration>();

        protected ServiceContainer Container { get; private set; }

        public void SetContainer(ServiceContainer container)
        {
            Container = container;
        }

        protected virtual void BuildServices()
        {
        }

        protected void BuildService(ServiceConfiguration configuration)
        {
            _serviceConfigurations.Add(configuration);
        }

        protected virtual void BeforeInitialise(IServiceCollection containerRegister)
        {
        }

        protected virtual void AfterInitialise(IServiceProvider serviceProvider)
        {
        }

        /// <summary>
        /// Each configured service is built from the type registered under its service type alias,
        /// started, and held in the service register under its name.
        /// </summary>
        public void Initialise()
        {
            BuildServices();
            BeforeInitialise(Container);
            var serviceRegister = Container.GetServiceAsT<IServiceRegister>();
            var observerRegistry = Container.GetServiceAsT<INotificationObserverRegistry>();
            foreach (var configuration in _serviceConfigurations)
            {
                var service = (BaseService)Container.GetAliased(configuration.serviceType);
                service.Start(observerRegistry);
                serviceRegister.RegisterService(configuration.ServiceName, service);
            }

            AfterInitialise(Container);
        }
    }
}

namespace Ace.Manifests
{
    public interface ILibraryManifestProperties
    {
    }

    public class LibraryManifestLibraryProperties : ILibraryManifestProperties
    {
        public LibraryManifestLibraryProperties(string name, string version)
        {
        }
    }
}

namespace Ace.ActionsIntents.Actions
{
    public class ActionConfiguration
    {
    }
}
