/*
 * Persists a vehicle's wheel-sensor serial numbers and axle pressures through Entity Framework,
 * and appends transfer-history rows. GetByIdAsync reads through the context given to the
 * constructor. PushDataToHistorique and UpdateSensorsIDAndPressures each open and dispose their own
 * TPMSDbContext, so entities they load are not tracked by that shared context.
 * UpdateSensorsIDAndPressures reads one flat newData array with fixed positions: 0–7 are
 * regular-wheel serial numbers, 8 is the spare, and 9–12 are the pressures for axle codes 1 to 4.
 * Its path splits on whether the wrapper already has valves: the first call creates valve and
 * pressure rows, and later calls overwrite them in place.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Security.Principal;
using System.Threading.Tasks;
using TPMS.DataAccess;
using TPMS.Model;
using TPMS.UI.Wrapper;
using System.Windows.Forms;

namespace TPMS.UI.Data.Repositories
{
    /// <summary>
    /// Extends the generic repository for Vehicule with eager loading of the full vehicle graph and
    /// the sensor, pressure and history writes below.
    /// </summary>
    public class VehiculeRepository : GenericRepository<Vehicule, TPMSDbContext>, IVehiculeRepository
    {
        TPMSDbContext _context;
        /// <summary>
        /// The same context goes to the base class, whose Context property GetByIdAsync queries.
        /// </summary>
        public VehiculeRepository(TPMSDbContext context)
            : base(context)
        {
            _context = context;
        }
        public async override Task<Vehicule> GetByIdAsync(int id)
        {
            // Loads the vehicle in one query with its valves and their tyres, its transfer history
            // with each code, and its pressures; SingleAsync throws when no vehicle or more than
            // one has this id, rather than returning null.
            return await Context.Vehicules
                            .Include(v => v.Valves)
                            .Include("Valves.Pneu")
                            .Include(v => v.TransferHistories)
                            .Include("TransferHistories.CodeTransfert")
                            .Include(v => v.Pressions)
                            .SingleAsync(v => v.Id == id);
        }

        /// <summary>
        /// Appends one history row for the vehicle and reports the outcome as a bool instead of
        /// throwing.
        /// </summary>
        public bool PushDataToHistorique(int VehiculeId, string codeTransfert, string value)
        {
            CodeTransfert transfert;
            try
            {
                using (var context = new TPMSDbContext())
                {
                    // The transfer code is matched by its Description text; if none matches,
                    // transfert is null and the row is still added without a code.
                    transfert = context.CodeTransferts.Where(e => e.Description == codeTransfert).FirstOrDefault();
                    context.TransfersHistories.Add(new TransferHistory
                    {
                        CodeTransfert = transfert,
                        Valeur = value,
                        VehiculeId = VehiculeId,
                        TransferDateTime = DateTime.Now

                    });
                    // True is returned only after this save succeeds.
                    context.SaveChanges();
                    return true;
                }
            }
            catch
            {

                // Every exception from the lookup or the save is swallowed here, so callers see
                // only false with no detail.
                return false;
            }

        }
        /// <summary>
        /// Writes the serial numbers and pressures from newData to the vehicle with vehiculeObj.Id,
        /// creating rows on the first call and updating them afterwards; hasSpareTire decides
        /// whether a spare valve and an axle-4 pressure are kept. It returns true on success and
        /// never returns false, because failures are rethrown.
        /// </summary>
        public bool UpdateSensorsIDAndPressures(VehiculeWrapper vehicule, Vehicule vehiculeObj, object[] newData, bool hasSpareTire)
        {
            try
            {
                using (var context = new TPMSDbContext())
                { // pneu sequence
                    // Each row pairs an axle code, compared as a string with Pneu.IdCodeEssieu,
                    // with a Pneu.Sequence value; row index i is also the newData index of that
                    // wheel's serial number.
                    int[][] pneusTable;
                    // A ninth row for the spare is allocated only when the wrapper's
                    // NbRemplacement is exactly 1.
                    if (vehicule.NbRemplacement == 1)
                        pneusTable = new int[9][];
                    else
                        pneusTable = new int[8][];

                    pneusTable[0] = new[] { 1, 80 };
                    pneusTable[1] = new[] { 1, 10 };
                    pneusTable[2] = new[] { 2, 60 };
                    pneusTable[3] = new[] { 2, 70 };
                    pneusTable[4] = new[] { 2, 20 };
                    pneusTable[5] = new[] { 2, 30 };
                    pneusTable[6] = new[] { 3, 50 };
                    pneusTable[7] = new[] { 3, 40 };

                    if (vehicule.NbRemplacement == 1)
                        pneusTable[8] = new[] { 4, 90 };

                    // Same contents as pneusTable; the six-tyre branch reads this copy.
                    int[][] pneusTable6;
                    if (vehicule.NbRemplacement == 1)
                        pneusTable6 = new int[9][];
                    else
                        pneusTable6 = new int[8][];
                    pneusTable6[0] = new[] { 1, 80 };
                    pneusTable6[1] = new[] { 1, 10 };
                    pneusTable6[2] = new[] { 2, 60 };
                    pneusTable6[3] = new[] { 2, 70 };
                    pneusTable6[4] = new[] { 2, 20 };
                    pneusTable6[5] = new[] { 2, 30 };
                    pneusTable6[6] = new[] { 3, 50 };
                    pneusTable6[7] = new[] { 3, 40 };

                    if (vehicule.NbRemplacement == 1)
                        pneusTable6[8] = new[] { 4, 90 };

                    // The vehicle is reloaded in this method's own context so the valves and
                    // pressures added below are tracked there; for an unknown id FirstOrDefault
                    // yields null, the next line throws, and the catch reports it with the generic
                    // message.
                    Vehicule v = context.Vehicules.Include(a => a.Valves)
                        .Include("Valves.Pneu")
                        .Include(a => a.TransferHistories)
                        .Include("TransferHistories.CodeTransfert")
                        .Include(a => a.Pressions)
                        .Where(m => m.Id == vehiculeObj.Id).FirstOrDefault();
                    // The tyre count comes from the wrapper and is saved with the other changes.
                    v.NbPneu = vehicule.NbPneu;
                    // i is shared by both insert loops and is reset before the update loop; j
                    // later walks the pressure part of newData.
                    int i = 0;
                    int j = 0;
                    // First Time, insert the values in the database
                    if (vehicule.Valves.Count == 0)
                    {
                        // First-time path for eight tyres: one valve per table row 0–7.
                        if (vehicule.NbPneu == 8)
                        {
                            for (; i < vehicule.NbPneu; i++)
                            {
                                string strIdcodeEssieu = pneusTable[i][0].ToString();
                                int seqValue = pneusTable[i][1];

                                // Finds the tyre record by tyre count, axle code, sequence and
                                // spare flag; if none matches, p is null and the valve is stored
                                // without a tyre.
                                Pneu p = context.Pneus.Where(s => s.NbPneu == vehicule.NbPneu && s.IdCodeEssieu == strIdcodeEssieu && s.Sequence == seqValue && s.NbRemplacement == vehicule.NbRemplacement).FirstOrDefault();
                                // With newData null each serial is an empty string, so valves can
                                // be created before any sensor has been read.
                                Valve item = new Valve()
                                {
                                    NoSerie = (newData != null) ? newData[i].ToString() : string.Empty,
                                    UpdatedBy = WindowsIdentity.GetCurrent().Name,
                                    UpdatedDate = DateTime.Now,
                                    Vehicule = v,
                                    Pneu = p
                                };
                                context.Valves.Add(item);
                                // After the last regular wheel (i == 7), when the wrapper has a
                                // spare, a spare valve takes newData[8] and is matched to the
                                // axle-4, sequence-90 tyre with NbRemplacement 1.
                                if (vehicule.NbRemplacement > 0 && i == 7)
                                {
                                    Pneu p2 = context.Pneus.Where(s => s.NbPneu == vehicule.NbPneu && s.IdCodeEssieu == "4" && s.Sequence == 90 && s.NbRemplacement == 1).FirstOrDefault();
                                    Valve item2 = new Valve()
                                    {
                                        NoSerie = (newData != null) ? newData[i + 1].ToString() : string.Empty,
                                        UpdatedBy = WindowsIdentity.GetCurrent().Name,
                                        UpdatedDate = DateTime.Now,
                                        Vehicule = v,
                                        Pneu = p2
                                    };
                                    context.Valves.Add(item2);
                                }
                                // Saving inside the loop commits each valve as it is built, so a
                                // failure on a later wheel leaves the earlier valves stored.
                                context.SaveChanges();
                            }
                        }
                        // Six-tyre vehicles also get eight valves, because the loop runs to NbPneu
                        // + 2 = 8 over pneusTable6 rows 0–7.
                        if (vehicule.NbPneu == 6)
                        {
                            for (; i < vehicule.NbPneu + 2; i++)
                            {
                                string strIdcodeEssieu = pneusTable6[i][0].ToString();
                                int seqValue = pneusTable6[i][1];

                                Pneu p = context.Pneus.Where(s => s.NbPneu == vehicule.NbPneu && s.IdCodeEssieu == strIdcodeEssieu && s.Sequence == seqValue && s.NbRemplacement == vehicule.NbRemplacement).FirstOrDefault();
                                Valve item = new Valve()
                                {
                                    NoSerie = (newData != null) ? newData[i].ToString() : string.Empty,
                                    UpdatedBy = WindowsIdentity.GetCurrent().Name,
                                    UpdatedDate = DateTime.Now,
                                    Vehicule = v,
                                    Pneu = p
                                };
                                context.Valves.Add(item);
                                // As in the eight-tyre branch, the spare valve follows the eighth
                                // valve and takes newData[8].
                                if (vehicule.NbRemplacement > 0 && i == 7)
                                {
                                    Pneu p2 = context.Pneus.Where(s => s.NbPneu == vehicule.NbPneu && s.IdCodeEssieu == "4" && s.Sequence == 90 && s.NbRemplacement == 1).FirstOrDefault();
                                    Valve item2 = new Valve()
                                    {
                                        NoSerie = (newData != null) ? newData[i + 1].ToString() : string.Empty,
                                        UpdatedBy = WindowsIdentity.GetCurrent().Name,
                                        UpdatedDate = DateTime.Now,
                                        Vehicule = v,
                                        Pneu = p2
                                    };
                                    context.Valves.Add(item2);
                                }
                                context.SaveChanges();
                            }
                        }
                        // Pressures are created only if the vehicle has none yet: axle codes 1, 2
                        // and 3 take newData[9], [10] and [11], every row uses TypeEssieuId 3, and
                        // a null newData gives 0 psi.
                        if (!v.Pressions.Any())
                        {
                            Pression p1 = new Pression()
                            {
                                IdCodeEssieu = "1",
                                PressionPsi = (newData != null) ? Convert.ToInt32(newData[9].ToString()) : 0,
                                UpdatedDateTime = DateTime.Now,
                                UpdatedBy = WindowsIdentity.GetCurrent().Name,
                                VehiculeId = v.Id,
                                TypeEssieuId = 3
                            };
                            v.Pressions.Add(p1);
                            Pression p2 = new Pression()
                            {
                                IdCodeEssieu = "2",
                                PressionPsi = (newData != null) ? Convert.ToInt32(newData[10].ToString()) : 0,
                                UpdatedDateTime = DateTime.Now,
                                UpdatedBy = WindowsIdentity.GetCurrent().Name,
                                VehiculeId = v.Id,
                                TypeEssieuId = 3
                            };
                            v.Pressions.Add(p2);
                            Pression p3 = new Pression()
                            {
                                IdCodeEssieu = "3",
                                PressionPsi = (newData != null) ? Convert.ToInt32(newData[11].ToString()) : 0,
                                UpdatedDateTime = DateTime.Now,
                                UpdatedBy = WindowsIdentity.GetCurrent().Name,
                                VehiculeId = v.Id,
                                TypeEssieuId = 3
                            };
                            v.Pressions.Add(p3);
                            // The axle-4 pressure from newData[12] depends on the NbRemplacement
                            // stored on the reloaded vehicle, not on the wrapper's value used for
                            // the valves.
                            if (v.NbRemplacement != 0)
                            {
                                Pression p4 = new Pression()
                                {
                                    IdCodeEssieu = "4",
                                    PressionPsi = (newData != null) ? Convert.ToInt32(newData[12].ToString()) : 0,
                                    UpdatedDateTime = DateTime.Now,
                                    UpdatedBy = WindowsIdentity.GetCurrent().Name,
                                    VehiculeId = v.Id,
                                    TypeEssieuId = 3
                                };
                                v.Pressions.Add(p4);
                            }
                            // Commits the pressures together; the valves were already saved inside
                            // the loops.
                            context.SaveChanges();
                        }
                    }
                    else
                    {
                        // Update path: a spare valve with an empty serial is added only when the
                        // vehicle has exactly 6 or 8 valves and a spare is requested, so a vehicle
                        // that already holds 9 valves does not get a second one.
                        if (((v.Valves.Count == 8) | (v.Valves.Count == 6)) && hasSpareTire)
                        {
                            Pneu p2 = context.Pneus.Where(s => s.NbPneu == vehicule.NbPneu && s.IdCodeEssieu == "4" && s.Sequence == 90 && s.NbRemplacement == 1).FirstOrDefault();
                            Valve item2 = new Valve()
                            {
                                NoSerie = string.Empty,
                                UpdatedBy = WindowsIdentity.GetCurrent().Name,
                                UpdatedDate = DateTime.Now,
                                Vehicule = v,
                                Pneu = p2
                            };
                            v.Valves.Add(item2);
                        }

                        // The spare flag is stored as 1 or 0 from hasSpareTire; turning it off
                        // does not remove an existing ninth valve.
                        v.NbRemplacement = hasSpareTire ? (short)1 : (short)0;
                        // existing data Update the values
                        i = 0;
                        // Serials are assigned by position in the valve collection in the order
                        // the valves were stored, a spare added above last: positions 0–7 take
                        // newData[0] to [7], and position 8 takes newData[8] only while the spare
                        // flag is set. Example: with 9 valves and hasSpareTire false, the ninth
                        // valve keeps its previous serial.
                        foreach (Valve item in v.Valves.OrderBy(e => e.Id == 0).ThenBy(e => e.Id))
                        {
                            if (i < 8) // for 6 or 8 wheels vehicles
                            {
                                item.NoSerie = (newData != null) ? newData[i].ToString() : string.Empty;
                            }
                            else if (v.NbRemplacement != 0 && i == 8)
                            // If the vehicle has a spare tire, update the corresponding value
                            {
                                item.NoSerie = (newData != null) ? newData[i].ToString() : string.Empty;
                            }
                            i++;
                        }
                        // Same creation as the first-time path, except the axle-4 row is added
                        // when either the stored flag or hasSpareTire is set, and its value is
                        // read from newData[12].
                        if (!v.Pressions.Any())
                        {
                            Pression p1 = new Pression()
                            {
                                IdCodeEssieu = "1",
                                PressionPsi = (newData != null) ? Convert.ToInt32(newData[9].ToString()) : 0,
                                UpdatedDateTime = DateTime.Now,
                                UpdatedBy = WindowsIdentity.GetCurrent().Name,
                                VehiculeId = v.Id,
                                TypeEssieuId = 3
                            };
                            v.Pressions.Add(p1);
                            Pression p2 = new Pression()
                            {
                                IdCodeEssieu = "2",
                                PressionPsi = (newData != null) ? Convert.ToInt32(newData[10].ToString()) : 0,
                                UpdatedDateTime = DateTime.Now,
                                UpdatedBy = WindowsIdentity.GetCurrent().Name,
                                VehiculeId = v.Id,
                                TypeEssieuId = 3
                            };
                            v.Pressions.Add(p2);
                            Pression p3 = new Pression()
                            {
                                IdCodeEssieu = "3",
                                PressionPsi = (newData != null) ? Convert.ToInt32(newData[11].ToString()) : 0,
                                UpdatedDateTime = DateTime.Now,
                                UpdatedBy = WindowsIdentity.GetCurrent().Name,
                                VehiculeId = v.Id,
                                TypeEssieuId = 3
                            };
                            v.Pressions.Add(p3);
                            if (v.NbRemplacement != 0 | hasSpareTire)
                            {
                                Pression p4 = new Pression()
                                {
                                    IdCodeEssieu = "4",
                                    PressionPsi = (newData != null) ? Convert.ToInt32(newData[12].ToString()) : 0,
                                    UpdatedDateTime = DateTime.Now,
                                    UpdatedBy = WindowsIdentity.GetCurrent().Name,
                                    VehiculeId = v.Id,
                                    TypeEssieuId = 3
                                };
                                v.Pressions.Add(p4);
                            }
                        }
                        else
                        {

                            j = 9;   // starting index of the pressures

                            // Existing pressures are overwritten in the order they were stored,
                            // from newData[9] upward, so four rows take indices 9, 10, 11 and 12; no
                            // row is added or removed, and a spare added on this call gets no
                            // axle-4 pressure if only three rows exist.
                            foreach (Pression item in v.Pressions.OrderBy(e => e.Id))
                            {
                                item.PressionPsi = (newData != null) ? Convert.ToInt32(newData[j].ToString()) : 0;
                                j++;
                            }
                        }
                        // Marking the whole vehicle Modified makes SaveChanges write all of its
                        // scalar columns, including the NbPneu and NbRemplacement values set
                        // above, along with the tracked valve and pressure changes.
                        context.Vehicules.Attach(v);
                        context.Entry(v).State = System.Data.Entity.EntityState.Modified;
                        context.SaveChanges();
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown with this single serial-number-length message and
                // without the original exception attached, including a missing vehicle, an index
                // past the end of newData, or a pressure string that Convert.ToInt32 cannot parse.
                throw new Exception("Le numéro de série doit comporter 10 chiffres au max!");
            }
        }
    }
}
