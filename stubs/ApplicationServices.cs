// Stands in for ABP's Volo.Abp.Ddd.Application (package not served here): the application service
// base classes, their CRUD methods and their policy checks.
using System.Linq.Dynamic.Core;
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Application.Dtos;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Users;

namespace Volo.Abp.Application.Services;

public interface IApplicationService;

public interface IReadOnlyAppService<TEntityDto, in TKey, in TGetListInput> : IApplicationService
{
    Task<TEntityDto> GetAsync(TKey id);
    Task<PagedResultDto<TEntityDto>> GetListAsync(TGetListInput input);
}

public interface ICrudAppService<TEntityDto, in TKey, in TGetListInput, in TCreateInput, in TUpdateInput>
    : IReadOnlyAppService<TEntityDto, TKey, TGetListInput>
{
    Task<TEntityDto> CreateAsync(TCreateInput input);
    Task<TEntityDto> UpdateAsync(TKey id, TUpdateInput input);
    Task DeleteAsync(TKey id);
}

public abstract class ApplicationService : IApplicationService, ITransientDependency
{
    /// <summary>The scope's services; set by <see cref="AbpDddApplicationModule"/> when the service is made.</summary>
    public IServiceProvider ServiceProvider { get; set; }
    protected Type LocalizationResource { get; set; }
    protected Type ObjectMapperContext { get; set; }
    protected IMapper ObjectMapper => ServiceProvider.GetRequiredService<IMapper>();
    protected AsyncQueryableExecuter AsyncExecuter { get; } = new();

    /// <summary>
    /// Synchronous here. ABP's counterpart is the asynchronous CheckPolicyAsync, which asks its
    /// authorization service.
    /// </summary>
    protected void CheckPolicy(string policyName) => ServiceProvider.GetRequiredService<CurrentUser>().CheckPolicy(policyName);
}

/// <summary>
/// Get and list for an entity of any key. The defaults look entities up and sort them by Id;
/// an entity keyed otherwise overrides <see cref="GetEntityByIdAsync"/> and <see cref="ApplyDefaultSorting"/>.
/// </summary>
public abstract class ReadOnlyAppService<TEntity, TEntityDto, TKey, TGetListInput>(IRepository<TEntity> repository)
    : ApplicationService, IReadOnlyAppService<TEntityDto, TKey, TGetListInput>
    where TEntity : class
    where TGetListInput : PagedAndSortedResultRequestDto
{
    protected IRepository<TEntity> Repository { get; } = repository;
    protected virtual string GetPolicyName { get; set; }
    protected virtual string GetListPolicyName { get; set; }

    public virtual async Task<TEntityDto> GetAsync(TKey id)
    {
        CheckPolicy(GetPolicyName);
        return await MapToGetOutputDtoAsync(await GetEntityByIdAsync(id));
    }

    public virtual async Task<PagedResultDto<TEntityDto>> GetListAsync(TGetListInput input)
    {
        await CheckGetListPolicyAsync();
        // ABP first calls CreateFilteredQueryAsync(input), a hook for filtering. This stub has no
        // such hook, so every list starts from the whole table.
        var query = await Repository.GetQueryableAsync();
        var totalCount = await AsyncExecuter.CountAsync(query);
        query = string.IsNullOrWhiteSpace(input.Sorting) ? ApplyDefaultSorting(query) : query.OrderBy(input.Sorting);
        var entities = await AsyncExecuter.ToListAsync(query.Skip(input.SkipCount).Take(input.MaxResultCount));
        return new PagedResultDto<TEntityDto>(totalCount, await MapToGetListOutputDtosAsync(entities));
    }

    protected virtual Task CheckGetListPolicyAsync()
    {
        CheckPolicy(GetListPolicyName);
        return Task.CompletedTask;
    }

    protected virtual Task<TEntity> GetEntityByIdAsync(TKey id) => ((IRepository<TEntity, TKey>)Repository).GetAsync(id);

    protected virtual IQueryable<TEntity> ApplyDefaultSorting(IQueryable<TEntity> query) => query.OrderBy("Id");

    protected virtual Task<TEntityDto> MapToGetOutputDtoAsync(TEntity entity) =>
        Task.FromResult(ObjectMapper.Map<TEntity, TEntityDto>(entity));

    protected virtual Task<List<TEntityDto>> MapToGetListOutputDtosAsync(List<TEntity> entities) =>
        Task.FromResult(ObjectMapper.Map<List<TEntity>, List<TEntityDto>>(entities));
}

public abstract class AbstractKeyCrudAppService<TEntity, TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>(IRepository<TEntity> repository)
    : ReadOnlyAppService<TEntity, TEntityDto, TKey, TGetListInput>(repository),
    ICrudAppService<TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
    where TEntity : class
    where TGetListInput : PagedAndSortedResultRequestDto
{
    protected virtual string CreatePolicyName { get; set; }
    protected virtual string UpdatePolicyName { get; set; }
    protected virtual string DeletePolicyName { get; set; }

    public virtual async Task<TEntityDto> CreateAsync(TCreateInput input)
    {
        CheckPolicy(CreatePolicyName);
        // ABP's CrudAppService gives a new entity whose Guid Id is empty one from its
        // GuidGenerator before inserting. This stub sets no Id and leaves that to the insert.
        var entity = await Repository.InsertAsync(ObjectMapper.Map<TCreateInput, TEntity>(input));
        return await MapToGetOutputDtoAsync(entity);
    }

    public virtual async Task<TEntityDto> UpdateAsync(TKey id, TUpdateInput input)
    {
        CheckPolicy(UpdatePolicyName);
        var entity = ObjectMapper.Map(input, await GetEntityByIdAsync(id));
        return await MapToGetOutputDtoAsync(await Repository.UpdateAsync(entity));
    }

    public virtual async Task DeleteAsync(TKey id)
    {
        CheckPolicy(DeletePolicyName);
        await DeleteByIdAsync(id);
    }

    protected virtual Task DeleteByIdAsync(TKey id) => ((IRepository<TEntity, TKey>)Repository).DeleteAsync(id);
}

public abstract class CrudAppService<TEntity, TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>(IRepository<TEntity, TKey> repository)
    : AbstractKeyCrudAppService<TEntity, TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>(repository)
    where TEntity : class
    where TGetListInput : PagedAndSortedResultRequestDto;
