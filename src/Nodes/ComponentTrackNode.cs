/*
 * Pairs a Code with a component's Guid, with no uniqueness set on either column, plus its
 * Guid-keyed repository interface.
 */
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.ComponentTrack.Nodes;

/// <summary>An RFID tag bound to a component.</summary>
public class ComponentTrackNode : Entity<Guid>
{
    public string Code { get; set; }
    public Guid ComponentId { get; set; }
}

public interface IComponentTrackNodeRepository : IRepository<ComponentTrackNode, Guid>;
