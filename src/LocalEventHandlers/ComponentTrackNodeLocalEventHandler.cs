/*
 * Reacts to each change event for a ComponentTrackNode. It first rejects the change when another
 * node already carries the same Code. It then recounts the nodes bound to the same component and
 * writes that count into the component's RfidCount.
 */
using Zalvotia.Ics.ComponentTrack.Nodes;
using Zalvotia.Ics.Cpm.InventoryManagement;
using Zalvotia.Ics.Cpm.Localization;
using Zalvotia.Ics.ProjectManagement;
using Microsoft.Extensions.Localization;
using System;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Entities.Events;
using Volo.Abp.EventBus;
using Volo.Abp.Users;

namespace Zalvotia.Ics.ComponentTrack.LocalEventHandlers
{
    public class ComponentTrackNodeLocalEventHandler : ILocalEventHandler<EntityChangedEventData<ComponentTrackNode>>, ITransientDependency
    {
        private readonly IComponentTrackNodeRepository _repository;
        private readonly ICpmComponentRepository _componentRepository;

        public ComponentTrackNodeLocalEventHandler(IComponentTrackNodeRepository repository, ICpmComponentRepository componentRepository)
        {
            _repository = repository;
            _componentRepository = componentRepository;
        }

        public async Task HandleEventAsync(EntityChangedEventData<ComponentTrackNode> eventData)
        {
            var entity = eventData.Entity;


            var query = await _repository.GetQueryableAsync().ConfigureAwait(false);


            // Excluding the node's own Id stops an updated node from matching itself. Any other
            // node with the same Code aborts the change with a user-facing message.
            if (await _repository.AsyncExecuter.CountAsync(
                query.Where(x => x.Code == entity.Code && x.Id != entity.Id))
                .ConfigureAwait(false) > 0)
            {
                throw new UserFriendlyException($"该标签【{entity.Code}】已使用，无法再绑定！");
            }


            // Counts every node sharing this ComponentId, so a component with three bound tags
            // gets 3. The OnlyNoBind filter in the app service relies on this value being 0 for
            // components with no tag.
            var rfidCount = await _repository.AsyncExecuter.CountAsync(
                query.Where(x => x.ComponentId == entity.ComponentId)
                ).ConfigureAwait(false);

            // Loads the component by the node's ComponentId so the fresh count can be assigned
            // onto it.
            var comp = await _componentRepository.GetAsync(entity.ComponentId).ConfigureAwait(false);

            comp.RfidCount = rfidCount;


        }
    }
}
