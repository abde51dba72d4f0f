/*
 * Client service contract: the standard paged CRUD operations, with separate create and update
 * input types and no extra methods.
 */
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Zalvotia.Ics.ComponentTrack.Clients.Dtos;

namespace Zalvotia.Ics.ComponentTrack.Clients;

public interface IComponentTrackClientAppService : ICrudAppService<ComponentTrackClientDto, Guid,
    PagedAndSortedResultRequestDto, CreateComponentTrackClientDto, UpdateComponentTrackClientDto>;
