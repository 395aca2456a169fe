/*
 * Declares vehicle lookup and save operations, offering an async lookup-item list beside a
 * synchronous vehicle list, plus spare-valve retrieval and batch pressure saving.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TPMS.Model;

namespace TPMS.UI.Data.Lookups
{
    public interface ILookupDataService
    {
        Task<IEnumerable<LookupVehiculeItem>> GetVehiculeLookupAsync();

        IEnumerable<Vehicule> GetVehiculeLookup();

        Vehicule SaveVehicule(Vehicule vehicule);
        
        Valve GetSpareValve();
        List<Pression> SavePressures(List<Pression> vehiculePressions);
    }
}
