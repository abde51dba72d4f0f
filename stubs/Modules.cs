// Stands in for ABP's Volo.Abp.Ddd.Application and Volo.Abp.AutoMapper modules (packages not served
// here). Object mapping is handed to AutoMapper's IMapper.
using System.Reflection;
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.Application.Services;
using Volo.Abp.Modularity;

namespace Volo.Abp.Application
{
    public class AbpDddApplicationModule : AbpModule
    {
        /// <summary>
        /// Without Autofac there is no property injection, so each application service is made by a
        /// factory that hands it the services of the scope it is resolved in.
        /// </summary>
        public override void PostConfigureServices(ServiceConfigurationContext context)
        {
            var services = context.Services;
            for (var i = 0; i < services.Count; i++)
            {
                if (!services[i].IsKeyedService && services[i].ImplementationType is { } type && type.IsAssignableTo(typeof(ApplicationService)))
                {
                    services[i] = new ServiceDescriptor(services[i].ServiceType, provider =>
                    {
                        var service = (ApplicationService)ActivatorUtilities.CreateInstance(provider, type);
                        service.ServiceProvider = provider;
                        return service;
                    }, services[i].Lifetime);
                }
            }
        }
    }
}

namespace Volo.Abp.AutoMapper
{
    public class AbpAutoMapperOptions
    {
        public List<Assembly> Assemblies { get; } = [];
        public bool Validate { get; set; }

        /// <summary>Adds the profiles of the module's assembly; with validate, the configuration is asserted at start-up.</summary>
        public void AddMaps<TModule>(bool validate = false)
        {
            Assemblies.Add(typeof(TModule).Assembly);
            Validate |= validate;
        }
    }

    public class AbpAutoMapperModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddSingleton(provider =>
                new MapperConfiguration(c => c.AddMaps(provider.GetRequiredService<IOptions<AbpAutoMapperOptions>>().Value.Assemblies)));
        }

        public override void OnApplicationInitialization(ApplicationInitializationContext context)
        {
            if (context.ServiceProvider.GetRequiredService<IOptions<AbpAutoMapperOptions>>().Value.Validate)
            {
                context.ServiceProvider.GetRequiredService<MapperConfiguration>().AssertConfigurationIsValid();
            }
        }
    }

    public static class AbpAutoMapperServiceCollectionExtensions
    {
        public static void AddAutoMapperObjectMapper<TContext>(this IServiceCollection services)
        {
            services.AddSingleton(provider => provider.GetRequiredService<MapperConfiguration>().CreateMapper());
        }
    }
}
