// Stands in for ABP's Volo.Abp.Ddd.Domain and Volo.Abp.EventBus (packages not served here):
// entities, repository interfaces and the local event handler interface.
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;

namespace Volo.Abp.Domain.Entities
{
    public abstract class Entity
    {
        public abstract object[] GetKeys();
    }

    public abstract class Entity<TKey> : Entity
    {
        public virtual TKey Id { get; protected set; }

        public override object[] GetKeys() => [Id];
    }

    public class EntityNotFoundException(Type entityType, object id)
        : AbpException($"There is no {entityType.Name} with id {id}.");
}

namespace Volo.Abp.Domain.Entities.Events
{
    public class EntityChangedEventData<TEntity>(TEntity entity)
    {
        public TEntity Entity { get; } = entity;
    }
}

namespace Volo.Abp.EventBus
{
    public interface ILocalEventHandler<in TEvent>
    {
        Task HandleEventAsync(TEvent eventData);
    }
}

namespace Volo.Abp.Domain.Repositories
{
    /// <summary>Runs a query built on a repository's queryable.</summary>
    public class AsyncQueryableExecuter
    {
        /// <summary>
        /// These call EF Core's async operators directly, so a query not backed by EF Core throws.
        /// ABP's executer picks a provider and falls back to running the query synchronously.
        /// </summary>
        public Task<List<T>> ToListAsync<T>(IQueryable<T> query) => query.ToListAsync();
        public Task<int> CountAsync<T>(IQueryable<T> query) => query.CountAsync();
        public Task<T> FirstOrDefaultAsync<T>(IQueryable<T> query) => query.FirstOrDefaultAsync();
    }

    public interface IRepository<TEntity> where TEntity : class
    {
        AsyncQueryableExecuter AsyncExecuter { get; }
        Task<IQueryable<TEntity>> GetQueryableAsync();
        Task<IQueryable<TEntity>> WithDetailsAsync();
        Task<List<TEntity>> GetListAsync();
        Task<TEntity> FindAsync(Expression<Func<TEntity, bool>> predicate);
        Task<TEntity> InsertAsync(TEntity entity);
        Task<TEntity> UpdateAsync(TEntity entity);
        Task DeleteAsync(Expression<Func<TEntity, bool>> predicate);
    }

    public interface IRepository<TEntity, TKey> : IRepository<TEntity> where TEntity : class
    {
        /// <summary>Throws <see cref="Entities.EntityNotFoundException"/> when no entity has the id.</summary>
        Task<TEntity> GetAsync(TKey id);
        Task DeleteAsync(TKey id);
    }
}
