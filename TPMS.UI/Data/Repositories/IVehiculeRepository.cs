/*
 * Extends the generic repository for Vehicule with two bool-returning writes: one for sensor IDs
 * and pressures, one for history entries.
 */
using TPMS.Model;
using TPMS.UI.Wrapper;

namespace TPMS.UI.Data.Repositories
{
    public interface IVehiculeRepository : IGenericRepository<Vehicule>
    {
        /// <summary>
        /// The pressures arrive as an untyped object array, so callers and implementers must agree
        /// on the element type.
        /// </summary>
        bool UpdateSensorsIDAndPressures(VehiculeWrapper vehicule, Vehicule vehiculeObj, object[] newData,bool hasSpareTire);
        bool PushDataToHistorique(int VehiculeId, string codeTransfert, string value);

    }
}
