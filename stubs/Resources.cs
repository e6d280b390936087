// Stand-in for the Ace host's app builder and resource loading: the builder records the resources
// and ids a package adds, and the resources proxy answers the resources it holds.
using System;
using System.Collections.Generic;
using Ace.Platform;

namespace Ace.Platform
{
    public class PackageResource
    {
        public PackageResource(string id)
        {
            Id = id;
        }

        public string Id { get; }
    }

    public class PackageDefinition
    {
        public PackageDefinition(PackageResource packageResource)
        {
            PackageResource = packageResource;
        }

        public PackageResource PackageResource { get; }
    }

    public static class CommonPlatformPackageDefinitions
    {
        public static PackageDefinition GetAceAnalyticsPackage(string platformType)
        {
            return new PackageDefinition(new PackageResource("ace-analytics-" + platformType));
        }
    }
}

namespace Ace.ResourceLoading
{
    public interface IResourcesProxy
    {
        PackageResource GetByIdOrDefault(string id);
    }

    public class ResourcesProxy : IResourcesProxy
    {
        private readonly Dictionary<string, PackageResource> _resources = new Dictionary<string, PackageResource>();

        public ResourcesProxy(params PackageResource[] resources)
        {
            foreach (var resource in resources)
            {
                _resources[resource.Id] = resource;
            }
        }

        public PackageResource GetByIdOrDefault(string id)
        {
            PackageResource resource;
            return _resources.TryGetValue(id, out resource) ? resource : null;
        }
    }
}

namespace Ace.Builder
{
    public class RequiredResourcesContext
    {
        public RequiredResourcesContext(string platformType, IServiceProvider services)
        {
            PlatformType = platformType;
            Services = services;
        }

        public string PlatformType { get; }
        public IServiceProvider Services { get; }
    }

    public class RequiredResourcesBuilder
    {
        public List<PackageDefinition> Resources { get; } = new List<PackageDefinition>();
        public List<string> ResourceIds { get; } = new List<string>();

        public void AddDependencyResource(PackageDefinition resource)
        {
            Resources.Add(resource);
        }

        public void AddDependencyResourceById(string id)
        {
            ResourceIds.Add(id);
        }
    }

    public interface IApplicationBuilder
    {
        IApplicationBuilder ConfigureRequiredResources(Action<RequiredResourcesContext, RequiredResourcesBuilder> configure);
    }

    public class ApplicationBuilder : IApplicationBuilder
    {
        private readonly RequiredResourcesContext _context;

        public ApplicationBuilder(string platformType, IServiceProvider services)
        {
            _context = new RequiredResourcesContext(platformType, services);
        }

        public RequiredResourcesBuilder RequiredResources { get; } = new RequiredResourcesBuilder();

        public IApplicationBuilder ConfigureRequiredResources(Action<RequiredResourcesContext, RequiredResourcesBuilder> configure)
        {
            configure(_context, RequiredResources);
            return this;
        }
    }
}
