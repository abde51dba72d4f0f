/*
 * Serves create, read, update and delete of component-track clients through the ABP CrudAppService
 * base class, which handles persistence through the injected client repository and checks the
 * permission policies set here. The two mapping overrides enrich the output DTOs with GroupName,
 * looked up by GroupId in the area group repository, for list and single-item reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;
using Zalvotia.Ics.ComponentTrack.Clients.Dtos;
using Zalvotia.Ics.ComponentTrack.Areas;

namespace Zalvotia.Ics.ComponentTrack.Clients
{
    public class ComponentTrackClientAppService : CrudAppService<
        ComponentTrackClient,
        ComponentTrackClientDto, Guid, PagedAndSortedResultRequestDto,
        CreateComponentTrackClientDto, UpdateComponentTrackClientDto>,
        IComponentTrackClientAppService
    {
        private readonly IComponentTrackClientRepository _repository;
        private readonly IComponentTrackAreaGroupRepository _areaGroupRepository;
        /// <summary>
        /// Get and GetList share one policy, while Create, Update and Delete each need their own.
        /// </summary>
        protected override string GetPolicyName { get; set; } = "ComponentTrack.ComponentTrackClient";
        protected override string GetListPolicyName { get; set; } = "ComponentTrack.ComponentTrackClient";
        protected override string CreatePolicyName { get; set; } = "ComponentTrack.ComponentTrackClient.Create";
        protected override string UpdatePolicyName { get; set; } = "ComponentTrack.ComponentTrackClient.Update";
        protected override string DeletePolicyName { get; set; } = "ComponentTrack.ComponentTrackClient.Delete";

        public ComponentTrackClientAppService(IComponentTrackClientRepository repository, IComponentTrackAreaGroupRepository areaGroupRepository) : base(repository)
        {
            _repository = repository;
            _areaGroupRepository = areaGroupRepository;
        }

        protected override async Task<List<ComponentTrackClientDto>> MapToGetListOutputDtosAsync(List<ComponentTrackClient> entities)
        {
            var dtos = ObjectMapper.Map<List<ComponentTrackClient>, List<ComponentTrackClientDto>>(entities);
            // All area groups are loaded once per page and then matched in memory. For example, a
            // page of 10 clients costs one group query rather than 10.
            var areaGroups = await _areaGroupRepository.GetListAsync().ConfigureAwait(false);
            foreach (var dto in dtos)
            {
                var areaGroup = areaGroups.FirstOrDefault(x => x.Id == dto.GroupId);
                // A client whose GroupId matches no group keeps whatever GroupName the object
                // mapper produced.
                if (areaGroup != null)
                {
                    dto.GroupName = areaGroup.Name;
                }
            }
            return dtos;
        }
        protected override async Task<ComponentTrackClientDto> MapToGetOutputDtoAsync(ComponentTrackClient entity)
        {
            var dto = await base.MapToGetOutputDtoAsync(entity).ConfigureAwait(false);
            // FindAsync yields null when no group has that Id, so GroupName is then left as
            // mapped.
            var areaGroup = await _areaGroupRepository.FindAsync(x => x.Id == dto.GroupId).ConfigureAwait(false);
            if (areaGroup != null)
            {
                dto.GroupName = areaGroup.Name;
            }
            return dto;
        }
    }

}
