/*
 * Entity keyed by its string Code instead of a Guid Id, plus a key wrapper class for service calls
 * and a repository interface without key lookups.
 */
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.ComponentTrack.Rfids;

/// <summary>A current RFID reading, keyed by its Code.</summary>
public class ComponentTrackRfidCurrent : Entity
{
    public string Code { get; set; }

    public override object[] GetKeys() => [Code];
}

public class ComponentTrackRfidCurrentKey
{
    public string Code { get; set; }
}

public interface IComponentTrackRfidCurrentRepository : IRepository<ComponentTrackRfidCurrent>;
