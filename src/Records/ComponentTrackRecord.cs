/*
 * Tracking record linking a component, a storage and a client by their Guids. Its route is kept as
 * JSON text. Includes the record's repository interface.
 */
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.ComponentTrack.Records;

public class ComponentTrackRecord : Entity<Guid>
{
    public Guid ComponentId { get; set; }
    public Guid StorageId { get; set; }
    public Guid ClientId { get; set; }

    /// <summary>JSON array of strings, one per route node.</summary>
    public string Nodes { get; set; }
}

public interface IComponentTrackRecordRepository : IRepository<ComponentTrackRecord, Guid>;
