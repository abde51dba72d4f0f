/*
 * Exposes area groups through the inherited create, read, update, delete and paged-list
 * operations, each guarded by one of the policy names below. GetAllListAsync adds an unpaged read
 * of every group, checked against the same policy as the paged list. No extra fields are filled
 * in, so the inherited mapping is used unchanged.
 */
using Zalvotia.Ics.ComponentTrack.Areas.Dtos;
using System;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.ComponentTrack.Areas
{
    public class ComponentTrackAreaGroupAppService : CrudAppService<
        ComponentTrackAreaGroup,
        ComponentTrackAreaGroupDto,
        Guid,
        PagedAndSortedResultRequestDto,
        CreateUpdateComponentTrackAreaGroupDto, CreateUpdateComponentTrackAreaGroupDto>,
    IComponentTrackAreaGroupAppService
    {
        private readonly IComponentTrackAreaGroupRepository _repository;

        /// <summary>
        /// Reads share one policy name; writes use the .Create, .Update and .Delete variants.
        /// </summary>
        protected override string GetPolicyName { get; set; } = "ComponentTrack.ComponentTrackAreaGroup";
        protected override string GetListPolicyName { get; set; } = "ComponentTrack.ComponentTrackAreaGroup";
        protected override string CreatePolicyName { get; set; } = "ComponentTrack.ComponentTrackAreaGroup.Create";
        protected override string UpdatePolicyName { get; set; } = "ComponentTrack.ComponentTrackAreaGroup.Update";
        protected override string DeletePolicyName { get; set; } = "ComponentTrack.ComponentTrackAreaGroup.Delete";

        public ComponentTrackAreaGroupAppService(IComponentTrackAreaGroupRepository repository) : base(repository)
        {
            _repository = repository;
        }
        /// <summary>
        /// Unlike the inherited paged list, applies no skip, take or sorting.
        /// </summary>
        public async Task<ListResultDto<ComponentTrackAreaGroupDto>> GetAllListAsync()
        {
            // Checked manually because this method does not go through the inherited list
            // operation.
            await CheckGetListPolicyAsync().ConfigureAwait(false);

            var list = await _repository.GetListAsync().ConfigureAwait(false);

            return new ListResultDto<ComponentTrackAreaGroupDto>(await MapToGetListOutputDtosAsync(list).ConfigureAwait(false));
        }
    }
}
