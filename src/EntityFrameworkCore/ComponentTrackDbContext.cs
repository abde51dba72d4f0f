/*
 * Maps this module's entities, together with the Cpm, ProjectManagement and PrefabricationYard
 * entities it reads, into one EF Core context, and binds each entity to an EF Core repository over
 * it. Every repository resolves the context from its service provider, so within one request scope
 * they all share one scoped context instance.
 */
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Zalvotia.Ics.ComponentTrack.Areas;
using Zalvotia.Ics.ComponentTrack.Clients;
using Zalvotia.Ics.ComponentTrack.Nodes;
using Zalvotia.Ics.ComponentTrack.Records;
using Zalvotia.Ics.ComponentTrack.Rfids;
using Zalvotia.Ics.Cpm.InventoryManagement;
using Zalvotia.Ics.Cpm.Records;
using Zalvotia.Ics.PrefabricationYard.Storages;
using Zalvotia.Ics.ProjectManagement.Projects;

namespace Zalvotia.Ics.ComponentTrack.EntityFrameworkCore;

/// <summary>One database for this module's tables and the rows it reads from the other modules.</summary>
public class ComponentTrackDbContext(DbContextOptions<ComponentTrackDbContext> options) : DbContext(options)
{
    /// <summary>
    /// Mapping is by convention only. Tables and columns follow class and property names, the Id
    /// property of each Entity&lt;Guid&gt; is its primary key, and EF Core generates a new Guid for
    /// an Id that is still empty when the entity is added.
    /// </summary>
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<ComponentTrackAreaGroup>();
        modelBuilder.Entity<ComponentTrackArea>();
        modelBuilder.Entity<ComponentTrackClient>();
        modelBuilder.Entity<ComponentTrackNode>();
        modelBuilder.Entity<ComponentTrackRecord>();
        // ComponentTrackRfidCurrent has no Id, so its key has to be declared here. Code becomes a
        // string primary key, matching GetKeys, so two readings with the same Code cannot both be
        // stored, and no value is generated for it.
        modelBuilder.Entity<ComponentTrackRfidCurrent>().HasKey(x => x.Code);
        modelBuilder.Entity<CpmComponent>();
        modelBuilder.Entity<CpmRecord>();
        modelBuilder.Entity<ProjectInfo>();
        modelBuilder.Entity<PrefabricationYardStorage>();
    }
}

/// <summary>
/// Each Guid-keyed repository inherits GetAsync, which throws EntityNotFoundException when the id
/// is missing, and DeleteAsync by id, which does nothing when the id is missing.
/// </summary>
public class ComponentTrackAreaGroupRepository(IServiceProvider serviceProvider)
    : EfCoreRepository<ComponentTrackDbContext, ComponentTrackAreaGroup, Guid>(serviceProvider), IComponentTrackAreaGroupRepository;

public class ComponentTrackAreaRepository(IServiceProvider serviceProvider)
    : EfCoreRepository<ComponentTrackDbContext, ComponentTrackArea, Guid>(serviceProvider), IComponentTrackAreaRepository;

public class ComponentTrackClientRepository(IServiceProvider serviceProvider)
    : EfCoreRepository<ComponentTrackDbContext, ComponentTrackClient, Guid>(serviceProvider), IComponentTrackClientRepository;

public class ComponentTrackNodeRepository(IServiceProvider serviceProvider)
    : EfCoreRepository<ComponentTrackDbContext, ComponentTrackNode, Guid>(serviceProvider), IComponentTrackNodeRepository;

public class ComponentTrackRecordRepository(IServiceProvider serviceProvider)
    : EfCoreRepository<ComponentTrackDbContext, ComponentTrackRecord, Guid>(serviceProvider), IComponentTrackRecordRepository;

/// <summary>
/// Uses the base without a key type, so there is no GetAsync or delete by key. A reading is found
/// by Code through the queryable or through FindAsync with a predicate.
/// </summary>
public class ComponentTrackRfidCurrentRepository(IServiceProvider serviceProvider)
    : EfCoreRepository<ComponentTrackDbContext, ComponentTrackRfidCurrent>(serviceProvider), IComponentTrackRfidCurrentRepository;

public class CpmComponentRepository(IServiceProvider serviceProvider)
    : EfCoreRepository<ComponentTrackDbContext, CpmComponent, Guid>(serviceProvider), ICpmComponentRepository;

public class CpmRecordRepository(IServiceProvider serviceProvider)
    : EfCoreRepository<ComponentTrackDbContext, CpmRecord, Guid>(serviceProvider), ICpmRecordRepository;

public class ProjectInfoRepository(IServiceProvider serviceProvider)
    : EfCoreRepository<ComponentTrackDbContext, ProjectInfo, Guid>(serviceProvider), IProjectInfoRepository;

public class PrefabricationYardStorageRepository(IServiceProvider serviceProvider)
    : EfCoreRepository<ComponentTrackDbContext, PrefabricationYardStorage, Guid>(serviceProvider), IPrefabricationYardStorageRepository;
