// Stand-in for the Ace host's services: a service maps notification names to handlers and is held
// in the service register under its name.
using System;
using System.Collections.Generic;
using Ace.Core.Notifications;

namespace Ace.Core.Services
{
    public abstract class BaseService : INotificationObserver
    {
        private readonly Dictionary<string, Action<INotification>> _notificationMap = new Dictionary<string, Action<INotification>>();

        protected BaseService(string serviceName, ServiceConfiguration configuration)
        {
        }

        protected virtual void SetNotificationMap()
        {
        }

        protected void AddNotification(string notificationName, Action<INotification> handler)
        {
            _notificationMap[notificationName] = handler;
        }

        public virtual void HandleNotification(INotification notification)
        {
            Action<INotification> handler;
            if (_notificationMap.TryGetValue(notification.Name, out handler))
            {
                handler(notification);
            }
        }

        internal void Start(INotificationObserverRegistry observerRegistry)
        {
            SetNotificationMap();
            foreach (var notificationName in _notificationMap.Keys)
            {
                observerRegistry.Register(notificationName, this);
            }
        }
    }

    public abstract class ServiceConfiguration
    {
        private readonly string _serviceName;
        protected internal string serviceType;

        protected ServiceConfiguration(string serviceName, string serviceType)
        {
            _serviceName = serviceName;
            this.serviceType = serviceType;
        }

        protected internal virtual string ServiceName
        {
            get { return _serviceName; }
        }
    }
}

namespace Ace.Core.Services.Register
{
    public interface IServiceRegister
    {
        void RegisterService(string serviceName, object service);
        object RetrieveService(string serviceName);
    }

    public class ServiceRegister : IServiceRegister
    {
        private readonly Dictionary<string, object> _services = new Dictionary<string, object>();

        public void RegisterService(string serviceName, object service)
        {
            _services[serviceName] = service;
        }

        public object RetrieveService(string serviceName)
        {
            object service;
            return _services.TryGetValue(serviceName, out service) ? service : null;
        }
    }
}
