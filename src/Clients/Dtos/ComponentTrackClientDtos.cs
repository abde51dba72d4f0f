/*
 * Client API shapes: the output adds a GroupName that the entity does not store, while create and
 * update input carry only Name and GroupId.
 */
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.ComponentTrack.Clients.Dtos;

public class ComponentTrackClientDto : EntityDto<Guid>
{
    public string Name { get; set; }
    public Guid GroupId { get; set; }
    public string GroupName { get; set; }
}

public class CreateComponentTrackClientDto
{
    public string Name { get; set; }
    public Guid GroupId { get; set; }
}

public class UpdateComponentTrackClientDto : CreateComponentTrackClientDto;
