/*
 * Contract that loads the valves for an optional vehicle id and reports whether there are pending
 * changes.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TPMS.Model;

namespace TPMS.UI.ViewModels
{
    public interface IValveViewModel
    {
        Task<List<Valve>> LoadValvesAsync(int? idVehicule);
        bool HasChanges { get; }
    }
    
}
