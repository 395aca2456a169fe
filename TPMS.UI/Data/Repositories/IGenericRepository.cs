/*
 * Defines data access for one entity type, with reads by integer id and Add and Remove that have
 * no save step of their own. SaveAsync and HasChanges cover pending changes.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TPMS.Model;

namespace TPMS.UI.Data.Repositories
{
    public interface IGenericRepository<T>
    {
        Task<List<T>> GetAllAsync();
        Task<T> GetByIdAsync(int id);
        T GetById(int id);
        Task SaveAsync();
        bool HasChanges();
        void Add(T model);
        void Remove(T model);
    }
}
