/*
 * Exposes CRUD operations for current RFID rows through ABP's composite-key CRUD base. It resolves
 * the key by its Code value for lookup and deletion, and orders lists by Code when no sorting is
 * requested.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Application.Services;
using Volo.Abp.Application.Dtos;
using Zalvotia.Ics.ComponentTrack.Rfids.Dtos;

namespace Zalvotia.Ics.ComponentTrack.Rfids
{
    public class ComponentTrackRfidCurrentAppService : AbstractKeyCrudAppService<ComponentTrackRfidCurrent, ComponentTrackRfidCurrentDto, ComponentTrackRfidCurrentKey, PagedAndSortedResultRequestDto, CreateComponentTrackRfidCurrentDto, UpdateComponentTrackRfidCurrentDto>, IComponentTrackRfidCurrentAppService
    {
        private readonly IComponentTrackRfidCurrentRepository _repository;

        public ComponentTrackRfidCurrentAppService(IComponentTrackRfidCurrentRepository repository)
         : base(repository)
        {
            _repository = repository;
        }

        protected override async Task DeleteByIdAsync(ComponentTrackRfidCurrentKey id)
        {
            // Removes every entity whose Code equals the key's Code, through the repository's
            // predicate delete.
            await _repository.DeleteAsync(e => e.Code == id.Code);
        }

        protected override async Task<ComponentTrackRfidCurrent> GetEntityByIdAsync(ComponentTrackRfidCurrentKey id)
        {
            // Loads with details included and returns the first Code match, or null when none
            // exists.
            return await AsyncExecuter.FirstOrDefaultAsync((await _repository.WithDetailsAsync().ConfigureAwait(false)).Where(e => e.Code == id.Code)).ConfigureAwait(false);
        }

        protected override IQueryable<ComponentTrackRfidCurrent> ApplyDefaultSorting(IQueryable<ComponentTrackRfidCurrent> query)
        {
            // Gives paged lists a stable Code order when the request carries no sorting.
            return query.OrderBy(e => e.Code);
        }
    }
}
