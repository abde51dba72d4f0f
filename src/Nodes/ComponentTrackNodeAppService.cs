/*
 * Provides CRUD for ComponentTrackNode records behind a set of ComponentTrack.ComponentTrackNode
 * permissions, plus two read queries. One query lists the nodes bound to a single component. The
 * other searches ready-to-use components that can take a tag, reading them through a separate
 * component repository. It loads every project once and fills in each result's ProjectName from
 * that list in memory.
 */
using Zalvotia.Ics.ComponentTrack.Nodes.Dtos;
using Zalvotia.Ics.Cpm.InventoryManagement;
using Zalvotia.Ics.Cpm.Localization;
using Zalvotia.Ics.ProjectManagement.Projects;
using Microsoft.Extensions.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.ComponentTrack.Nodes
{
    public class ComponentTrackNodeAppService : CrudAppService<
            ComponentTrackNode,
            ComponentTrackNodeDto,
            Guid,
            PagedAndSortedResultRequestDto,
            CreateComponentTrackNodeDto,
            UpdateComponentTrackNodeDto>, IComponentTrackNodeAppService
    {
        /// <summary>
        /// Get and GetList share the base permission, while create, update and delete each require
        /// their own child permission.
        /// </summary>
        protected override string GetPolicyName { get; set; } = "ComponentTrack.ComponentTrackNode";
        protected override string GetListPolicyName { get; set; } = "ComponentTrack.ComponentTrackNode";
        protected override string CreatePolicyName { get; set; } = "ComponentTrack.ComponentTrackNode.Create";
        protected override string UpdatePolicyName { get; set; } = "ComponentTrack.ComponentTrackNode.Update";
        protected override string DeletePolicyName { get; set; } = "ComponentTrack.ComponentTrackNode.Delete";

        private readonly IComponentTrackNodeRepository _repository;
        private readonly ICpmComponentRepository _componentRepository;
        private readonly IProjectInfoRepository _projectInfoRepository;

        public ComponentTrackNodeAppService(
            IComponentTrackNodeRepository repository,
            ICpmComponentRepository componentRepository, 
            IProjectInfoRepository projectInfoRepository
            ) : base(repository)
        {
            _repository = repository;
            _componentRepository = componentRepository;
            _projectInfoRepository = projectInfoRepository;
        }

        public virtual async Task<ListResultDto<ComponentTrackNodeDto>> GetAllListAsync(Guid componentId)
        {
            // The list permission is checked before any query runs, so a caller without it reads
            // nothing.
            await CheckGetListPolicyAsync().ConfigureAwait(false);

            var queryable = await Repository.GetQueryableAsync().ConfigureAwait(false);

            // No paging or sorting is applied, so every node for the component is returned. An
            // unknown componentId yields an empty list.
            var query = queryable.Where(x => x.ComponentId == componentId);


            var entities = await AsyncExecuter.ToListAsync(
                 query
            ).ConfigureAwait(false);

            var entityDtos = await MapToGetListOutputDtosAsync(entities).ConfigureAwait(false);
            return new ListResultDto<ComponentTrackNodeDto>(entityDtos);
        }

        public virtual async Task<ListResultDto<Zalvotia.Ics.Cpm.InventoryManagement.Dtos.CpmComponentDto>> GetComponentListAsync(ComponentTrackNodeGetComponentListRequestDto input)
        {
            // All projects are fetched up front so the name lookup below needs no query per
            // component.
            var projectList = await _projectInfoRepository.GetListAsync().ConfigureAwait(false);
            var queryable = await _componentRepository.GetQueryableAsync().ConfigureAwait(false);

            // Only ReadyToUse components are searched. OnlyNoBind keeps those whose RfidCount is
            // 0, and a non-blank Filter matches as a substring of either Code or UniqueNo. Results
            // are ordered by ProjectInCodeNo, then Code, and capped at 100 rows, so a broad filter
            // can leave matches out.
            var query = queryable
                .Where(x => x.CpmComponentState == Cpm.Enums.CpmComponentState.ReadyToUse)
                .WhereIf(input.OnlyNoBind, x=> x.RfidCount == 0)
                .WhereIf(!input.Filter.IsNullOrWhiteSpace(), x => x.Code.Contains(input.Filter) || x.UniqueNo.Contains(input.Filter))
                .OrderBy(x=>x.ProjectInCodeNo)
                .ThenBy(x=>x.Code)
                .Take(100)
                ;


            var entities = await _componentRepository.AsyncExecuter.ToListAsync(
                 query
            ).ConfigureAwait(false);

            // The results are CpmComponent entities rather than nodes, so they are mapped with
            // ObjectMapper instead of the base class's node mapping.
            var entityDtos = ObjectMapper.Map<List<Cpm.InventoryManagement.CpmComponent>, List<Cpm.InventoryManagement.Dtos.CpmComponentDto>>(entities);

            foreach (var dto in entityDtos)
            {
                // A component whose ProjectId matches no loaded project gets a null ProjectName
                // rather than an error.
                dto.ProjectName = projectList.FirstOrDefault(x=>x.Id == dto.ProjectId)?.Name;
            }
            return new ListResultDto<Zalvotia.Ics.Cpm.InventoryManagement.Dtos.CpmComponentDto>(entityDtos);
        }
    }
}
