/*
 * Registers the analytics package as a required resource of the application. The callback picks
 * the package for the current platform and adds it as a dependency of the builder.
 */
using Ace.Builder;
using Ace.Platform;
using Ace.ResourceLoading;

namespace Ace.Analytics
{
    public static class AnalyticsApplicationBuilderExtensions
    {
        public static IApplicationBuilder AddAceAnalytics(this IApplicationBuilder appBuilder)
        {
            return appBuilder.ConfigureRequiredResources((context, builder) =>
            {
                var resource = CommonPlatformPackageDefinitions.GetAceAnalyticsPackage(context.PlatformType);
                var resourcesProxy = context.Services.GetRequiredServiceAsT<IResourcesProxy>();
                // The full package resource is added only when the resources proxy does not yet
                // know its id. In both cases it is then referenced by id.
                if (resourcesProxy.GetByIdOrDefault(resource.PackageResource.Id) == null)
                {
                    builder.AddDependencyResource(resource);
                }

                builder.AddDependencyResourceById(resource.PackageResource.Id);
            });
        }
    }
}
