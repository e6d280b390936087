// Stand-in for the Ace host's notifications: each notification is handed, synchronously, to the
// observers registered for its name.
using System;
using System.Collections.Generic;

namespace Ace.Core.Notifications
{
    public interface INotification
    {
        string Name { get; }
        object Body { get; }
        string Type { get; }
    }

    public class Notification : INotification
    {
        public Notification(string name, object body, string type)
        {
            Name = name;
            Body = body;
            Type = type;
        }

        public string Name { get; }
        public object Body { get; }
        public string Type { get; }
    }

    public interface INotificationObserver
    {
        void HandleNotification(INotification notification);
    }

    public interface INotifier
    {
        void SendNotification(string name, object body, string type);
    }

    public interface INotificationObserverRegistry
    {
        void Register(string name, INotificationObserver observer);
    }

    public class NotificationCenter : INotifier, INotificationObserverRegistry
    {
        private readonly Dictionary<string, List<INotificationObserver>> _observers = new Dictionary<string, List<INotificationObserver>>();

        public void Register(string name, INotificationObserver observer)
        {
            if (!_observers.ContainsKey(name))
            {
                _observers[name] = new List<INotificationObserver>();
            }

            _observers[name].Add(observer);
        }

        /// <summary>
        /// Observers registered while the notification is handled get the next one, not this one.
        /// </summary>
        public void SendNotification(string name, object body, string type)
        {
            List<INotificationObserver> observers;
            if (!_observers.TryGetValue(name, out observers))
            {
                return;
            }

            var notification = new Notification(name, body, type);
            foreach (var observer in observers.ToArray())
            {
                observer.HandleNotification(notification);
            }
        }
    }

    public class NotificationObserver : INotificationObserver
    {
        private readonly Action<INotification> _handler;

        public NotificationObserver(Action<INotification> handler)
        {
            _handler = handler;
        }

        public void HandleNotification(INotification notification)
        {
            _handler(notification);
        }
    }
}
