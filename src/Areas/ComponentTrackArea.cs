/*
 * Entities for area groups and for areas, with their repository interfaces. Each area points at
 * its group by GroupId, and both keep their outline as JSON text rather than as columns.
 */
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.ComponentTrack.Areas;

public class ComponentTrackAreaGroup : Entity<Guid>
{
    public string Name { get; set; }

    /// <summary>JSON array of coordinate arrays.</summary>
    public string PolygonData { get; set; }
}

public class ComponentTrackArea : Entity<Guid>
{
    public Guid GroupId { get; set; }

    /// <summary>JSON array of coordinate arrays.</summary>
    public string PolygonData { get; set; }
}

public interface IComponentTrackAreaGroupRepository : IRepository<ComponentTrackAreaGroup, Guid>;

public interface IComponentTrackAreaRepository : IRepository<ComponentTrackArea, Guid>;
