/*
 * IGenericRepository over an Entity Framework context: reads by id, and Add, Remove and
 * SaveAsync on the context's change tracker.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Threading.Tasks;

namespace TPMS.UI.Data.Repositories
{
    /// <summary>
    /// Shared base of the repositories: every call goes straight to the one context passed in, so
    /// the reads, changes and saves of one instance share that context's change tracker.
    /// </summary>
    public class GenericRepository<TEntity, TContext> : IGenericRepository<TEntity>
        where TEntity : class
        where TContext : DbContext
    {
        protected readonly TContext Context;

        /// <summary>
        /// Protected, so only a subclass can create one; this class never disposes the context it
        /// is given.
        /// </summary>
        protected GenericRepository(TContext context)
        {
            Context = context;
        }

        public virtual async Task<TEntity> GetByIdAsync(int id)
        {
            // FindAsync looks among the entities the context already tracks and queries the
            // database only on a miss; an unknown id gives null.
            return await Context.Set<TEntity>().FindAsync(id);
        }

        public async Task<List<TEntity>> GetAllAsync()
        {
            return await Context.Set<TEntity>().ToListAsync();
        }

        public TEntity GetById(int id)
        {
            return Context.Set<TEntity>().Find(id);
        }

        public async Task SaveAsync()
        {
            // Writes every pending change the context tracks, not only those made through this
            // repository.
            await Context.SaveChangesAsync();
        }

        public bool HasChanges()
        {
            return Context.ChangeTracker.HasChanges();
        }

        public void Add(TEntity model)
        {
            Context.Set<TEntity>().Add(model);
        }

        public void Remove(TEntity model)
        {
            Context.Set<TEntity>().Remove(model);
        }
    }
}
