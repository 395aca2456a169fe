/*
 * Tests the SOAP client against a local SapTPMSServer that serves vehicles.xml. xUnit creates a
 * new instance for each test, so the server starts and stops around every test. The import test
 * writes through the repository and lookup service into the database that the shared fixture
 * builds.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SapServer;
using TPMS.DataAccess;
using TPMS.Model;
using TPMS.UI.Data.Lookups;
using TPMS.UI.Data.Repositories;
using TPMS.UI.SapSOAP;
using TPMS.UI.Wrapper;
using Xunit;

namespace TPMS.Tests
{
    [Collection("Database")]
    public class SapTests : IDisposable
    {
        private readonly SapTPMSServer _server = new SapTPMSServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "vehicles.xml"));

        public SapTests()
        {
            _server.Start("http://localhost:8732/SapTPMS/");
        }

        public void Dispose()
        {
            _server.Stop();
        }

        [Fact]
        public void KnownCodeComesBackWithPressureTablesUnknownWithError()
        {
            // Each call returns a table, and its first row holds the fields as strings.
            DataRow row = new SapClient("SapTPMSSoap").getVehicleInfosSAP("A10001").Rows[0];
            Assert.Equal("0", row["ERROR"]);
            Assert.Equal("2M93JMHA5KW000101", row["VIN"]);
            Assert.Equal("COACH-45", row["CODE_MODELE"]);
            Assert.Equal("8", row["NB_PNEU"]);
            Assert.Equal("1", row["SPARE"]);
            Assert.Equal("True", row["OPTION_TPMS"]);
            // TPMSTEXT holds serialized tables, and the first cell of each is one pressure, giving
            // four values here.
            DataTableCollection tables = Tools.StringToDataTableCollection(row["TPMSTEXT"].ToString());
            Assert.Equal(new[] { "110", "100", "90", "110" }, tables.Cast<DataTable>().Select(t => t.Rows[0][0].ToString()));

            // An unknown code returns a row with ERROR set to "1".
            Assert.Equal("1", new SapClient("SapTPMSSoap").getVehicleInfosSAP("Z99999").Rows[0]["ERROR"]);
        }

        [Fact]
        public async Task ImportStoresSixTyreVehiculeWithItsFourPressures()
        {
            DataRow row = new SapClient("SapTPMSSoap").getVehicleInfosSAP("A10002").Rows[0];
            DataTableCollection tables = Tools.StringToDataTableCollection(row["TPMSTEXT"].ToString());
            var vehicule = DatabaseFixture.NewVehicule(row["CODE_VEHICULE"].ToString(), Convert.ToInt16(row["NB_PNEU"]), Convert.ToInt16(row["SPARE"]));
            var lookup = new LookupDataService(() => new TPMSDbContext());
            var repository = new VehiculeRepository(new TPMSDbContext());

            // Saving first gives saved.Id, which the pressures need.
            Vehicule saved = lookup.SaveVehicule(vehicule);
            repository.UpdateSensorsIDAndPressures(new VehiculeWrapper(vehicule), saved, null, false);
            // One pressure per axle code "1" to "4", with psi taken from table i.
            lookup.SavePressures(Enumerable.Range(0, 4)
                .Select(i => DatabaseFixture.NewPression(saved.Id, (i + 1).ToString(), Convert.ToInt32(tables[i].Rows[0][0]))).ToList());

            Vehicule loaded = await repository.GetByIdAsync(saved.Id);
            // Eight valves with an empty serial, each linked to a six-tyre Pneu.
            Assert.Equal(8, loaded.Valves.Count(v => v.NoSerie == "" && v.Pneu.NbPneu == 6));
            // Ordering by axle code lines the pressures up with tables 0 to 3.
            Assert.Equal(new[] { 105, 95, 0, 0 }, loaded.Pressions.OrderBy(p => p.IdCodeEssieu).Select(p => p.PressionPsi));
        }
    }
}
