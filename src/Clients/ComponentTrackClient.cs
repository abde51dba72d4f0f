/*
 * Client entity, named and tied to a group by GroupId, with its repository interface.
 */
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.ComponentTrack.Clients;

public class ComponentTrackClient : Entity<Guid>
{
    public string Name { get; set; }
    public Guid GroupId { get; set; }
}

public interface IComponentTrackClientRepository : IRepository<ComponentTrackClient, Guid>;
