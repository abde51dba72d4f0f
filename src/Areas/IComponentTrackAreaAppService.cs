/*
 * Contracts for the area-group and area services: the standard paged CRUD operations, plus unpaged
 * lists of all groups or of one group's areas. Each service takes the same input DTO for both
 * create and update.
 */
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Zalvotia.Ics.ComponentTrack.Areas.Dtos;

namespace Zalvotia.Ics.ComponentTrack.Areas;

public interface IComponentTrackAreaGroupAppService : ICrudAppService<ComponentTrackAreaGroupDto, Guid,
    PagedAndSortedResultRequestDto, CreateUpdateComponentTrackAreaGroupDto, CreateUpdateComponentTrackAreaGroupDto>
{
    Task<ListResultDto<ComponentTrackAreaGroupDto>> GetAllListAsync();
}

public interface IComponentTrackAreaAppService : ICrudAppService<ComponentTrackAreaDto, Guid,
    PagedAndSortedResultRequestDto, CreateComponentTrackAreaDto, CreateComponentTrackAreaDto>
{
    Task<ListResultDto<ComponentTrackAreaDto>> GetAllListAsync(Guid groupId);
}
