// Stand-in for the Ace host: the one container with the host services a library asks for, handed
// to a library's initialiser as its context.
using Ace.Configuration.Sources;
using Ace.Container;
using Ace.Core.Notifications;
using Ace.Core.Services.Register;
using Ace.Libraries;

namespace Ace.Hosting
{
    public class AceHost : ILibraryContext
    {
        public AceHost()
        {
            CoreContext = new CoreContext(new ServiceContainer());
            Container.RegisterSingleton(typeof(INotifier), Notifications);
            Container.RegisterSingleton(typeof(INotificationObserverRegistry), Notifications);
            Container.RegisterSingleton(typeof(IAppSettingsSource), Settings);
            Container.RegisterSingleton(typeof(IServiceRegister), new ServiceRegister());
            ReadonlyContainer.Instance = Container;
        }

        public CoreContext CoreContext { get; }
        public ServiceContainer Container => CoreContext.Container;
        public NotificationCenter Notifications { get; } = new NotificationCenter();
        public AppSettingsSource Settings { get; } = new AppSettingsSource();
    }
}
