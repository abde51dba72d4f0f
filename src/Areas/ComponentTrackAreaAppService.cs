/*
 * Exposes areas through the inherited create, read, update, delete and paged-list operations, each
 * guarded by one of the policy names below. After each area is mapped to its DTO on a read, its
 * GroupName is copied from the area group whose Id matches the DTO's GroupId, looked up in the
 * group repository. GetAllListAsync returns every area of one group without paging and reuses the
 * same list mapping, so those results also carry group names.
 */
using Zalvotia.Ics.ComponentTrack.Areas.Dtos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.ComponentTrack.Areas
{
    /// <summary>
    /// Create and update take the same input type, CreateComponentTrackAreaDto.
    /// </summary>
    public class ComponentTrackAreaAppService : CrudAppService<
        ComponentTrackArea,
        ComponentTrackAreaDto,
        Guid,
        PagedAndSortedResultRequestDto,
        CreateComponentTrackAreaDto, CreateComponentTrackAreaDto>,
    IComponentTrackAreaAppService
    {
        private readonly IComponentTrackAreaRepository _repository;
        private readonly IComponentTrackAreaGroupRepository _areaGroupRepository;

        /// <summary>
        /// Single reads and list reads check the same policy; only writes use the more specific
        /// Create, Update and Delete policies.
        /// </summary>
        protected override string GetPolicyName { get; set; } = "ComponentTrack.ComponentTrackArea";
        protected override string GetListPolicyName { get; set; } = "ComponentTrack.ComponentTrackArea";
        protected override string CreatePolicyName { get; set; } = "ComponentTrack.ComponentTrackArea.Create";
        protected override string UpdatePolicyName { get; set; } = "ComponentTrack.ComponentTrackArea.Update";
        protected override string DeletePolicyName { get; set; } = "ComponentTrack.ComponentTrackArea.Delete";


        public ComponentTrackAreaAppService(
            IComponentTrackAreaRepository repository,
            IComponentTrackAreaGroupRepository areaGroupRepository) : base(repository)
        {
            _repository = repository;
            _areaGroupRepository = areaGroupRepository;
        }

        /// <summary>
        /// Overrides the list mapping, so it runs for the inherited paged list and for
        /// GetAllListAsync.
        /// </summary>
        protected override async Task<List<ComponentTrackAreaDto>> MapToGetListOutputDtosAsync(List<ComponentTrackArea> entities)
        {
            var dtos = base.ObjectMapper.Map<List<ComponentTrackArea>, List<ComponentTrackAreaDto>>(entities);

            // Loads every group once per call, not once per DTO, then searches that list in memory
            // for each area.
            var groups = await _areaGroupRepository.GetListAsync().ConfigureAwait(false);

            foreach (var dto in dtos)
            {
                var group = groups.FirstOrDefault(x => x.Id == dto.GroupId);

                // If no group matches, GroupName keeps whatever the mapper produced.
                if (group != null)
                {
                    dto.GroupName = group.Name;
                }
            }

            return dtos;
        }

        protected override async Task<ComponentTrackAreaDto> MapToGetOutputDtoAsync(ComponentTrackArea entity)
        {
            var dto = await base.MapToGetOutputDtoAsync(entity).ConfigureAwait(false);

            // Only one area is mapped here, so a single filtered lookup is used instead of loading
            // all groups.
            var group = await _areaGroupRepository.FindAsync(x => x.Id == dto.GroupId).ConfigureAwait(false);
            if (group != null)
            {
                dto.GroupName = group.Name;
            }

            return dto;
        }

        public virtual async Task<ListResultDto<ComponentTrackAreaDto>> GetAllListAsync(Guid groupId)
        {
            // Checks the list policy itself because this method bypasses the inherited
            // GetListAsync, which performs that check.
            await CheckGetListPolicyAsync().ConfigureAwait(false);

            // An unknown groupId simply yields an empty list.
            var query = (await _repository.GetQueryableAsync().ConfigureAwait(false)).Where(x => x.GroupId == groupId);

            var list = await _repository.AsyncExecuter.ToListAsync(query).ConfigureAwait(false);

            return new ListResultDto<ComponentTrackAreaDto>(await MapToGetListOutputDtosAsync(list).ConfigureAwait(false));
        }
    }
}
