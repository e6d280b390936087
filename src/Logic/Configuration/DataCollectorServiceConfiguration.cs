/*
 * Configuration passed to BuildService by LibraryActivator. Its name and service type both come
 * from ResourceStrings, and the base constructor receives two nulls.
 */
using Ace.Analytics.Strings;
using Ace.Core.Services;

namespace Ace.Analytics.Logic.Configuration
{
    public class DataCollectorServiceConfiguration : ServiceConfiguration
    {
        public const string SERVICE_NAME = "DataCollectorService";

        protected override string ServiceName
        {
            get { return ResourceStrings.ServiceName(); }
        }

        public DataCollectorServiceConfiguration()
            : base(null, null)
        {
            serviceType = ResourceStrings.ServiceTypeName();
        }
    }
}
