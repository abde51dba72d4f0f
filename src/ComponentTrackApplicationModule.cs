/*
 * Registers the ComponentTrack application layer as an ABP module, wiring its AutoMapper profiles
 * into the object mapper after its domain, contracts and prefabrication-yard application
 * dependencies.
 */
using Zalvotia.Ics.PrefabricationYard;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Application;
using Volo.Abp.AutoMapper;
using Volo.Abp.Modularity;

namespace Zalvotia.Ics.ComponentTrack;

[DependsOn(
    typeof(ComponentTrackDomainModule),
    typeof(ComponentTrackApplicationContractsModule),
    typeof(AbpDddApplicationModule),
    typeof(AbpAutoMapperModule)
    )]
//Zalvotia.Ics.ComponentTrack ve Zalvotia.Ics.PrefabricationYard arasında döngüsel bağımlılık olmaması için Application içinde modül çağırıyoruz.
[DependsOn(typeof(PrefabricationYardApplicationModule))]
public class ComponentTrackApplicationModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddAutoMapperObjectMapper<ComponentTrackApplicationModule>();
        Configure<AbpAutoMapperOptions>(options =>
        {
            // validate: true makes AutoMapper check these profiles when the mapper is built, so an
            // unmapped member fails then rather than being silently left at its default.
            options.AddMaps<ComponentTrackApplicationModule>(validate: true);
        });
    }
}
