/*
 * Record service contract: get by id and a paged list only, with no create, update or delete.
 */
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Zalvotia.Ics.ComponentTrack.Records.Dtos;

namespace Zalvotia.Ics.ComponentTrack.Records;

public interface IComponentTrackRecordAppService
    : IReadOnlyAppService<ComponentTrackRecordDto, Guid, PagedAndSortedResultRequestDto>;
