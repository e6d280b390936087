// Stand-in for the Ace host's container: one live service collection that also resolves, so that
// registrations made after initialisation are seen at once.
using System;
using System.Collections.Generic;
using Microsoft.Extensions.DependencyInjection;

namespace Ace.Container
{
    public enum LifetimeScopeEnum
    {
        Singleton = ServiceLifetime.Singleton
    }

    public class ServiceContainer : List<ServiceDescriptor>, IServiceCollection, IServiceProvider
    {
        private readonly Dictionary<ServiceDescriptor, object> _singletons = new Dictionary<ServiceDescriptor, object>();

        /// <summary>
        /// The last registration of a type wins; an unregistered type gives null.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IServiceProvider))
            {
                return this;
            }

            var descriptor = FindLast(registration => !registration.IsKeyedService && registration.ServiceType == serviceType);
            return descriptor == null ? null : Resolve(descriptor);
        }

        public object GetInstance(Type serviceType)
        {
            return GetService(serviceType);
        }

        public object GetAliased(string alias)
        {
            var descriptor = FindLast(registration => registration.IsKeyedService && Equals(registration.ServiceKey, alias));
            return descriptor == null ? null : Resolve(descriptor);
        }

        public void RegisterSingleton(Type serviceType, object instance)
        {
            Add(new ServiceDescriptor(serviceType, instance));
        }

        private object Resolve(ServiceDescriptor descriptor)
        {
            object instance;
            if (_singletons.TryGetValue(descriptor, out instance))
            {
                return instance;
            }

            instance = descriptor.IsKeyedService
                ? ActivatorUtilities.CreateInstance(this, descriptor.KeyedImplementationType)
                : descriptor.ImplementationInstance ?? ActivatorUtilities.CreateInstance(this, descriptor.ImplementationType);
            if (descriptor.Lifetime == ServiceLifetime.Singleton)
            {
                _singletons[descriptor] = instance;
            }

            return instance;
        }
    }

    public static class ReadonlyContainer
    {
        public static ServiceContainer Instance { get; set; }
    }

    public static class ServiceCollectionExtensions
    {
        public static void AddAliasedWithLifetime(this IServiceCollection services, Type serviceType,
            Type implementationType, string alias, LifetimeScopeEnum lifetime)
        {
            services.Add(new ServiceDescriptor(serviceType, alias, implementationType, (ServiceLifetime)lifetime));
        }
    }
}

namespace Ace
{
    public static class AceExtensions
    {
        public static T GetServiceAsT<T>(this IServiceProvider serviceProvider)
        {
            return (T)serviceProvider.GetService(typeof(T));
        }

        public static T GetRequiredServiceAsT<T>(this IServiceProvider serviceProvider)
        {
            return serviceProvider.GetRequiredService<T>();
        }

        public static bool IsNullOrEmpty<T>(this List<T> list)
        {
            return list == null || list.Count == 0;
        }

        public static int GetCount<T>(this List<T> list)
        {
            return list.Count;
        }
    }
}
