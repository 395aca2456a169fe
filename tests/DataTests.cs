/*
 * Integration tests against the database that DatabaseFixture prepares and shares through the
 * Database collection, whose tests xUnit never runs in parallel with each other. Each test saves a
 * vehicle under its own vehicle code through LookupDataService or VehiculeRepository, then reads
 * it back with Load. Load opens a new context, so the asserts see stored rows rather than objects
 * still tracked by the context that saved them. SensorData builds the flat array of values that
 * the sensor update takes, and the pressures derived from its psi argument are checked in
 * IdCodeEssieu order.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using TPMS.DataAccess;
using TPMS.Model;
using TPMS.UI.Data.Lookups;
using TPMS.UI.Data.Repositories;
using TPMS.UI.Wrapper;
using Xunit;

namespace TPMS.Tests
{
    [Collection("Database")]
    public class DataTests
    {
        private readonly DatabaseFixture _database;
        /// <summary>
        /// The factory makes a new TPMSDbContext each time the service invokes it.
        /// </summary>
        private readonly LookupDataService _lookup = new LookupDataService(() => new TPMSDbContext());

        public DataTests(DatabaseFixture database)
        {
            _database = database;
        }

        /// <summary>
        /// Builds 13 values: nine sensor IDs, prefix followed by 0 to 8, then four pressures as
        /// strings counting up from psi; for example, SensorData("S", 100) gives S0 to S8, then
        /// "100", "101", "102" and "103".
        /// </summary>
        private static object[] SensorData(string prefix, int psi)
        {
            return Enumerable.Range(0, 9).Select(i => (object)(prefix + i))
                .Concat(Enumerable.Range(psi, 4).Select(p => (object)p.ToString())).ToArray();
        }

        private static Task<Vehicule> Load(int id)
        {
            return new VehiculeRepository(new TPMSDbContext()).GetByIdAsync(id);
        }

        [Fact]
        public async Task MigratedDatabaseSavesAndLoadsVehiculeGraph()
        {
            // The database must hold exactly four applied migrations and none pending, so adding a
            // migration means changing this count.
            Assert.Equal(4, _database.Migrator.GetDatabaseMigrations().Count());
            Assert.Empty(_database.Migrator.GetPendingMigrations());

            int pneuId;
            using (var context = new TPMSDbContext())
            {
                // Relies on seeded rows: the Pneus row with NbPneu 8 and Sequence 80, and
                // manufacturer 2.
                pneuId = context.Pneus.First(p => p.NbPneu == 8 && p.Sequence == 80).Id;
                Assert.Equal("Manufacturier 2", context.Manufacturiers.Single(m => m.Id_manufacturier == 2).Name);
            }
            var vehicule = DatabaseFixture.NewVehicule("GR1");
            vehicule.Valves.Add(new Valve { NoSerie = "123", PneuId = pneuId, UpdatedBy = "test", UpdatedDate = DateTime.Now });
            vehicule.Pressions.Add(DatabaseFixture.NewPression(0, "1", 110));
            // CodeTransfertId 1 is the code whose Description is VIN, as the last assert checks.
            vehicule.TransferHistories.Add(new TransferHistory { CodeTransfertId = 1, Valeur = "VINGR1", TransferDateTime = DateTime.Now });

            var repository = new VehiculeRepository(new TPMSDbContext());
            repository.Add(vehicule);
            // HasChanges is true after Add and false after SaveAsync, because saving accepts all
            // changes the context tracks.
            Assert.True(repository.HasChanges());
            await repository.SaveAsync();
            Assert.False(repository.HasChanges());

            var loaded = await Load(vehicule.Id);
            Assert.Equal(80, loaded.Valves.Single().Pneu.Sequence);
            Assert.Equal("VIN", loaded.TransferHistories.Single().CodeTransfert.Description);
            Assert.Equal(110, loaded.Pressions.Single().PressionPsi);
        }

        [Fact]
        public async Task FirstSensorUpdateCreatesValvesAndPressuresThenOverwritesThem()
        {
            var saved = _lookup.SaveVehicule(DatabaseFixture.NewVehicule("US1"));
            var repository = new VehiculeRepository(new TPMSDbContext());

            // With the spare asked for, nine valves are created from S0 to S8, the last on the
            // Pneus row with Sequence 90, along with four pressures, 100 to 103.
            Assert.True(repository.UpdateSensorsIDAndPressures(new VehiculeWrapper(saved), saved, SensorData("S", 100), true));
            var first = await Load(saved.Id);
            Assert.Equal(Enumerable.Range(0, 9).Select(i => "S" + i), first.Valves.OrderBy(v => v.Id).Select(v => v.NoSerie));
            Assert.Equal(90, first.Valves.OrderBy(v => v.Id).Last().Pneu.Sequence);
            Assert.Equal(new[] { 100, 101, 102, 103 }, first.Pressions.OrderBy(p => p.IdCodeEssieu).Select(p => p.PressionPsi));

            // A second update on the reloaded vehicle must keep the same valve ids and only
            // rewrite the NoSerie values and the pressures.
            repository.UpdateSensorsIDAndPressures(new VehiculeWrapper(first), first, SensorData("T", 200), true);
            var second = await Load(saved.Id);
            Assert.Equal(first.Valves.Select(v => v.Id).OrderBy(id => id), second.Valves.Select(v => v.Id).OrderBy(id => id));
            Assert.Equal(Enumerable.Range(0, 9).Select(i => "T" + i), second.Valves.OrderBy(v => v.Id).Select(v => v.NoSerie));
            Assert.Equal(new[] { 200, 201, 202, 203 }, second.Pressions.OrderBy(p => p.IdCodeEssieu).Select(p => p.PressionPsi));
        }

        [Fact]
        public async Task SensorUpdateWithoutSpareThenAddsSpareWhenAsked()
        {
            var saved = _lookup.SaveVehicule(DatabaseFixture.NewVehicule("US2", 8, 0));
            var repository = new VehiculeRepository(new TPMSDbContext());

            // Without the spare, only eight valves and three pressures are stored out of the 13
            // values.
            repository.UpdateSensorsIDAndPressures(new VehiculeWrapper(saved), saved, SensorData("S", 100), false);
            var first = await Load(saved.Id);
            Assert.Equal(8, first.Valves.Count);
            Assert.Equal(3, first.Pressions.Count);

            // Asking for the spare afterwards sets NbRemplacement to 1, makes T8 the newest valve
            // and keeps three pressures, now 200 to 202.
            repository.UpdateSensorsIDAndPressures(new VehiculeWrapper(first), first, SensorData("T", 200), true);
            var second = await Load(saved.Id);
            Assert.Equal(1, second.NbRemplacement);
            Assert.Equal("T8", second.Valves.OrderBy(v => v.Id).Last().NoSerie);
            Assert.Equal(new[] { 200, 201, 202 }, second.Pressions.OrderBy(p => p.IdCodeEssieu).Select(p => p.PressionPsi));
        }

        [Fact]
        public async Task HistoryIsAppendedForKnownCodeOnly()
        {
            var saved = _lookup.SaveVehicule(DatabaseFixture.NewVehicule("HI1"));
            var repository = new VehiculeRepository(new TPMSDbContext());

            // A known code appends one history row and returns true; an unknown code returns false
            // and adds nothing, so Single still finds the VIN row.
            Assert.True(repository.PushDataToHistorique(saved.Id, "VIN", "VINHI1"));
            Assert.False(repository.PushDataToHistorique(saved.Id, "UNKNOWN", "x"));
            Assert.Equal("VINHI1", (await Load(saved.Id)).TransferHistories.Single().Valeur);
        }

        [Fact]
        public async Task LookupsListSavedVehiculesAndSpareValve()
        {
            var saved = _lookup.SaveVehicule(DatabaseFixture.NewVehicule("LK1"));
            // A second vehicle with the same code is refused, and SaveVehicule returns null.
            Assert.Null(_lookup.SaveVehicule(DatabaseFixture.NewVehicule("LK1")));

            Assert.Contains(await _lookup.GetVehiculeLookupAsync(), item => item.Id == saved.Id && item.DisplayMember == "LK1 MLK1");
            Assert.Contains(_lookup.GetVehiculeLookup(), v => v.Id == saved.Id);
            // The spare valve sits on IdCodeEssieu 4 with Sequence 90, the same Sequence the
            // sensor update gives the ninth valve.
            var spare = _lookup.GetSpareValve();
            Assert.Equal("4", spare.Pneu.IdCodeEssieu);
            Assert.Equal(90, spare.Pneu.Sequence);
        }

        [Fact]
        public async Task SavePressuresReplacesTheAxlePressure()
        {
            var saved = _lookup.SaveVehicule(DatabaseFixture.NewVehicule("PR1"));

            // Saving IdCodeEssieu 1 again replaces its pressure rather than adding a row, while
            // IdCodeEssieu 2 keeps 55.
            _lookup.SavePressures(new[] { DatabaseFixture.NewPression(saved.Id, "1", 50), DatabaseFixture.NewPression(saved.Id, "2", 55) }.ToList());
            _lookup.SavePressures(new[] { DatabaseFixture.NewPression(saved.Id, "1", 60) }.ToList());

            Assert.Equal(new[] { 60, 55 }, (await Load(saved.Id)).Pressions.OrderBy(p => p.IdCodeEssieu).Select(p => p.PressionPsi));
        }
    }
}
