/*
 * Serves read-only, permission-checked queries over component track records, and enriches list
 * results with names from related data. Storages and clients are each fetched once per list call
 * without filtering, then matched in memory. Components are instead looked up one query per
 * record. Single-record reads use the base mapping unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zalvotia.Ics.ComponentTrack.Records.Dtos;
using Zalvotia.Ics.ComponentTrack.Clients;
using Zalvotia.Ics.PrefabricationYard.Storages;
using Zalvotia.Ics.Cpm.InventoryManagement;
using Zalvotia.Ics.Cpm.Records;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.ComponentTrack.Records;

public class ComponentTrackRecordAppService :
    ReadOnlyAppService<
        ComponentTrackRecord,
        ComponentTrackRecordDto,
        Guid,
        PagedAndSortedResultRequestDto>,
    IComponentTrackRecordAppService
{
    private readonly IComponentTrackRecordRepository _repository;
    private readonly IPrefabricationYardStorageRepository _storageRepository;
    private readonly IComponentTrackClientRepository _clientRepository;
    private readonly ICpmRecordRepository _cpmRecordRepository;
    private readonly ICpmComponentRepository _componentRepository;

    /// <summary>
    /// Both single and list reads require this same permission name.
    /// </summary>
    protected override string GetPolicyName { get; set; } = "ComponentTrack.ComponentTrackRecord";
    protected override string GetListPolicyName { get; set; } = "ComponentTrack.ComponentTrackRecord";

    public ComponentTrackRecordAppService(
        IComponentTrackRecordRepository repository,
        IPrefabricationYardStorageRepository storageRepository,
        IComponentTrackClientRepository clientRepository,
        ICpmRecordRepository cpmRecordRepository,
        ICpmComponentRepository componentRepository)
        : base(repository)
    {
        _repository = repository;
        _storageRepository = storageRepository;
        _clientRepository = clientRepository;
        _cpmRecordRepository = cpmRecordRepository;
        _componentRepository = componentRepository;
    }

    protected override async Task<List<ComponentTrackRecordDto>> MapToGetListOutputDtosAsync(
        List<ComponentTrackRecord> entities)
    {
        // Loading every storage and client up front keeps the per-record loop free of queries for
        // these two lookups.
        var storages = await _storageRepository.GetListAsync();
        var clients = await _clientRepository.GetListAsync();
        // Base mapping runs first, so the loop only adds display names on top of already mapped
        // DTOs.
        var dtos = await base.MapToGetListOutputDtosAsync(entities);

        foreach (var dto in dtos)
        {
            // An empty id skips the query entirely; if no component matches, ComponentCode keeps
            // its mapped value.
            if (dto.ComponentId != Guid.Empty)
            {
                // This is a database round trip per record, so a page of 20 records can cost 20
                // queries.
                var component = await _componentRepository.FindAsync(x => x.Id == dto.ComponentId);
                if (component != null)
                    dto.ComponentCode = component.UniqueNo;
            }

            // An id with no match in the preloaded list leaves StorageName, and likewise
            // ClientName below, as mapped.
            var storage = storages.FirstOrDefault(x => x.Id == dto.StorageId);
            if (storage != null) dto.StorageName = storage.Name;
            var client = clients.FirstOrDefault(x => x.Id == dto.ClientId);
            if (client != null) dto.ClientName = client.Name;
        }

        return dtos;
    }
}
