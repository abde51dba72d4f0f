/*
 * Node service contract: paged CRUD over tag bindings, plus an unpaged list of one component's
 * bindings and a search of Cpm components, filtered as its request DTO says.
 */
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Zalvotia.Ics.ComponentTrack.Nodes.Dtos;
using Zalvotia.Ics.Cpm.InventoryManagement.Dtos;

namespace Zalvotia.Ics.ComponentTrack.Nodes;

public interface IComponentTrackNodeAppService : ICrudAppService<ComponentTrackNodeDto, Guid,
    PagedAndSortedResultRequestDto, CreateComponentTrackNodeDto, UpdateComponentTrackNodeDto>
{
    Task<ListResultDto<ComponentTrackNodeDto>> GetAllListAsync(Guid componentId);

    Task<ListResultDto<CpmComponentDto>> GetComponentListAsync(ComponentTrackNodeGetComponentListRequestDto input);
}
