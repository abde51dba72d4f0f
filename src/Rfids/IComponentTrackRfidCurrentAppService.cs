/*
 * Service contract for current readings. The id is a ComponentTrackRfidCurrentKey object holding
 * Code, not a bare string.
 */
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Zalvotia.Ics.ComponentTrack.Rfids.Dtos;

namespace Zalvotia.Ics.ComponentTrack.Rfids;

public interface IComponentTrackRfidCurrentAppService : ICrudAppService<ComponentTrackRfidCurrentDto, ComponentTrackRfidCurrentKey,
    PagedAndSortedResultRequestDto, CreateComponentTrackRfidCurrentDto, UpdateComponentTrackRfidCurrentDto>;
