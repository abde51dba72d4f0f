// The PrefabricationYard module's types that this module uses; storages are written by that module.
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Modularity;

namespace Zalvotia.Ics.PrefabricationYard
{
    public class PrefabricationYardApplicationModule : AbpModule;
}

namespace Zalvotia.Ics.PrefabricationYard.Storages
{
    public class PrefabricationYardStorage : Entity<Guid>
    {
        public string Name { get; set; }
    }

    public interface IPrefabricationYardStorageRepository : IRepository<PrefabricationYardStorage, Guid>;
}
