/*
 * Reads and writes lookup data for vehicles, tyres and pressures, creating a fresh TPMSDbContext
 * from the injected factory for each call and disposing it before returning. Read methods
 * materialise their results inside the using block, so the returned entities outlive their
 * context. Save methods commit immediately and signal duplicates or results through their return
 * values.
 */
using System;
using System.Collections.Generic;
using TPMS.Model;
using TPMS.DataAccess;
using System.Linq;
using System.Security.Principal;
using System.Data.Entity;
using System.Threading.Tasks;

namespace TPMS.UI.Data.Lookups
{
    public class LookupDataService : ILookupDataService
    {
        private Func<TPMSDbContext> _contextFactory;

        public LookupDataService(Func<TPMSDbContext> contextFactory)
        {
            _contextFactory = contextFactory;
        }

        /// <summary>
        /// Builds a spare valve in memory only: it is neither added to the context nor linked to a
        /// vehicle. Its tyre is the first axle-4, sequence-90 record with NbRemplacement 1,
        /// whatever the tyre count, or null if none exists.
        /// </summary>
        public Valve GetSpareValve()
        {
            using (var ctx = _contextFactory())
            {
                Pneu pneu = ctx.Pneus.Where(e => e.IdCodeEssieu == "4" && e.Sequence == 90 && e.NbRemplacement == 1).FirstOrDefault();
                Valve spareValve = new Valve
                {
                    NoSerie = "",
                    UpdatedBy = WindowsIdentity.GetCurrent().Name,
                    UpdatedDate = DateTime.Now,
                    Pneu = pneu
                };



                return spareValve;
            }
        }
        public IEnumerable<Vehicule> GetVehiculeLookup()
        {
            using (var ctx = _contextFactory())
            {
                // ToList runs the query before the context is disposed, so the included valves,
                // tyres, histories and pressures are already loaded on the returned vehicles.
                var v = ctx.Vehicules
                 .Include(a => a.Valves)
                            .Include("Valves.Pneu")
                            .Include(a => a.TransferHistories)
                            .Include("TransferHistories.CodeTransfert")
                            .Include(a => a.Pressions).ToList();
                return v;
            }
        }

        public async Task<IEnumerable<LookupVehiculeItem>> GetVehiculeLookupAsync()
        {
            using (var ctx = _contextFactory())
            {
                // Projects only Id and a display text made of CodeVehicule and CodeModel joined by
                // one space, without change tracking.
                return await ctx.Vehicules.AsNoTracking()
                    .Select(v =>
                        new LookupVehiculeItem
                        {
                            Id = v.Id,
                            DisplayMember = v.CodeVehicule + " " + v.CodeModel
                        })
                    .ToListAsync();
            }
        }

        /// <summary>
        /// Replaces one pressure per vehicle and axle code: an existing match is deleted and
        /// committed before the new row is added and committed, so if that last save fails the old
        /// value is already gone. Two items with the same vehicle and axle leave only the later
        /// one. The method always returns null.
        /// </summary>
        public List<Pression> SavePressures(List<Pression> vehiculePressions)
        {
            using (var ctx = _contextFactory())
            {
                foreach (var item in vehiculePressions)
                {
                    if (!ctx.Pressions.Where(E => E.VehiculeId == item.VehiculeId && E.IdCodeEssieu == item.IdCodeEssieu).Any())
                    {
                        ctx.Pressions.Add(item);
                        ctx.SaveChanges();
                    }
                    else
                    {
                        ctx.Pressions.RemoveRange(ctx.Pressions.Where(E => E.VehiculeId == item.VehiculeId && E.IdCodeEssieu == item.IdCodeEssieu));
                        ctx.SaveChanges();
                        ctx.Pressions.Add(item);
                        ctx.SaveChanges();
                    }


                }
                return null;
            }

        }

        public Vehicule SaveVehicule(Vehicule vehicule)
        {
            Vehicule v;
            using (var ctx = _contextFactory())
            {
                // Inserts only when no vehicle has the same CodeVehicule. The saved vehicle is
                // then re-read by that code with its related collections, and a duplicate code
                // returns null without saving.
                if (ctx.Vehicules.Where(E => E.CodeVehicule == vehicule.CodeVehicule).FirstOrDefault() == null)
                {
                    ctx.Vehicules.Add(vehicule);
                    ctx.SaveChanges();
                    v = ctx.Vehicules.Include(a => a.Valves)
                         .Include("Valves.Pneu")
                         .Include(a => a.TransferHistories)
                         .Include("TransferHistories.CodeTransfert")
                         .Include(a => a.Pressions)
                        .Where(E => E.CodeVehicule == vehicule.CodeVehicule).FirstOrDefault();
                }
                else
                {
                    v = null;
                }


                return v;
            }
        }
    }
}
