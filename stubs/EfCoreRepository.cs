// Stands in for ABP's Volo.Abp.EntityFrameworkCore repository base (package not served here): works on
// the request's scoped DbContext, saves each insert, update and delete, then hands
// EntityChangedEventData<TEntity> to the local event handlers of the same scope.
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Entities.Events;
using Volo.Abp.EventBus;

namespace Volo.Abp.Domain.Repositories.EntityFrameworkCore;

public class EfCoreRepository<TDbContext, TEntity>(IServiceProvider serviceProvider) : IRepository<TEntity>, ITransientDependency
    where TDbContext : DbContext
    where TEntity : class
{
    protected TDbContext DbContext => serviceProvider.GetRequiredService<TDbContext>();

    public AsyncQueryableExecuter AsyncExecuter { get; } = new();

    public Task<IQueryable<TEntity>> GetQueryableAsync() => Task.FromResult<IQueryable<TEntity>>(DbContext.Set<TEntity>());

    public Task<IQueryable<TEntity>> WithDetailsAsync() => GetQueryableAsync();

    public Task<List<TEntity>> GetListAsync() => DbContext.Set<TEntity>().ToListAsync();

    /// <summary>
    /// ABP's FindAsync with a predicate uses SingleOrDefault and throws when several rows match.
    /// This stub returns the first match.
    /// </summary>
    public Task<TEntity> FindAsync(Expression<Func<TEntity, bool>> predicate) => DbContext.Set<TEntity>().FirstOrDefaultAsync(predicate);

    public async Task<TEntity> InsertAsync(TEntity entity)
    {
        DbContext.Add(entity);
        await SaveAndPublishAsync(entity);
        return entity;
    }

    public async Task<TEntity> UpdateAsync(TEntity entity)
    {
        DbContext.Update(entity);
        await SaveAndPublishAsync(entity);
        return entity;
    }

    public async Task DeleteAsync(TEntity entity)
    {
        DbContext.Remove(entity);
        await SaveAndPublishAsync(entity);
    }

    public async Task DeleteAsync(Expression<Func<TEntity, bool>> predicate)
    {
        foreach (var entity in await DbContext.Set<TEntity>().Where(predicate).ToListAsync())
        {
            await DeleteAsync(entity);
        }
    }

    private async Task SaveAndPublishAsync(TEntity entity)
    {
        // ABP saves only with autoSave or when the unit of work completes, and publishes change
        // events then. This stub saves and publishes on every call.
        await DbContext.SaveChangesAsync();
        foreach (var handler in serviceProvider.GetServices<ILocalEventHandler<EntityChangedEventData<TEntity>>>())
        {
            await handler.HandleEventAsync(new EntityChangedEventData<TEntity>(entity));
        }
    }
}

public class EfCoreRepository<TDbContext, TEntity, TKey>(IServiceProvider serviceProvider)
    : EfCoreRepository<TDbContext, TEntity>(serviceProvider), IRepository<TEntity, TKey>
    where TDbContext : DbContext
    where TEntity : Entity<TKey>
{
    public async Task<TEntity> GetAsync(TKey id) =>
        await DbContext.FindAsync<TEntity>(id) ?? throw new EntityNotFoundException(typeof(TEntity), id);

    public async Task DeleteAsync(TKey id)
    {
        if (await DbContext.FindAsync<TEntity>(id) is { } entity)
        {
            await DeleteAsync(entity);
        }
    }
}
