// Stands in for ABP's Volo.Abp.EntityFrameworkCore repository base (package not served here): works on
// the request's scoped DbContext and saves each insert, update and delete.
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;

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

    public Task<TEntity> FindAsync(Expression<Func<TEntity, bool>> predicate) => DbContext.Set<TEntity>().FirstOrDefaultAsync(predicate);

    public async Task<TEntity> InsertAsync(TEntity entity)
    {
        DbContext.Add(entity);
        await DbContext.SaveChangesAsync();
        return entity;
    }

    public async Task<TEntity> UpdateAsync(TEntity entity)
    {
        DbContext.Update(entity);
        await DbContext.SaveChangesAsync();
        return entity;
    }

    public async Task DeleteAsync(TEntity entity)
    {
        DbContext.Remove(entity);
        await DbContext.SaveChangesAsync();
    }

    public async Task DeleteAsync(Expression<Func<TEntity, bool>> predicate)
    {
        foreach (var entity in await DbContext.Set<TEntity>().Where(predicate).ToListAsync())
        {
            await DeleteAsync(entity);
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
