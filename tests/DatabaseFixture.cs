/*
 * Rebuilds the MySQL test database once for the "Database" xUnit collection and supplies builders
 * for unsaved entities. The constructor drops and recreates the database and runs the baseline
 * script in one batch. It then applies the Entity Framework migrations, and only after that loads
 * the reference rows into the migrated schema. Script and Execute do the file reading and the SQL
 * execution for both steps.
 */
using System;
using System.Configuration;
using System.Data.Entity.Migrations;
using System.IO;
using MySql.Data.MySqlClient;
using TPMS.DataAccess;
using TPMS.Model;
using Xunit;

namespace TPMS.Tests
{
    /// <summary>
    /// Creates the test database the way the README does: baseline script, the migrations through
    /// the program's own migrations Configuration, then the reference rows.
    /// </summary>
    public class DatabaseFixture
    {
        /// <summary>
        /// Kept after construction so tests can reach the migrator.
        /// </summary>
        public DbMigrator Migrator { get; }

        public DatabaseFixture()
        {
            var builder = new MySqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["TPMSDb"].ConnectionString);
            string database = builder.Database;
            // Clearing the database name lets the connection open at server level even when the
            // database does not exist yet.
            builder.Database = "";
            // USE switches the batch to the new database, so every statement in baseline.sql runs
            // against it.
            Execute(builder.ConnectionString, "DROP DATABASE IF EXISTS `" + database + "`; CREATE DATABASE `" + database + "`; USE `" + database + "`;" + Script("baseline.sql"));

            // The migrations Configuration type is found by name, and CreateInstance with true
            // allows a non-public constructor.
            var configuration = typeof(TPMSDbContext).Assembly.GetType("TPMS.DataAccess.Migrations.Configuration");
            Migrator = new DbMigrator((DbMigrationsConfiguration)Activator.CreateInstance(configuration, true));
            Migrator.Update();

            // The name is restored so reference.sql runs inside the recreated database.
            builder.Database = database;
            Execute(builder.ConnectionString, Script("reference.sql"));
        }

        /// <summary>
        /// Vin and CodeModel derive from the code, so "X1" gives "VINX1" and "MX1"; the client,
        /// pressure and order codes are fixed.
        /// </summary>
        public static Vehicule NewVehicule(string code, short nbPneu = 8, short nbRemplacement = 1)
        {
            return new Vehicule
            {
                CodeVehicule = code, Vin = "VIN" + code, CodeModel = "M" + code, NbPneu = nbPneu, NbRemplacement = nbRemplacement,
                CodeClient = "C1", CodePression = "P1", CodeProductionOrder = "PO1", CodeCommandOrder = "CO1",
                UpdatedBy = "test", UpdatedDate = DateTime.Now, Id_manufacturier = 2
            };
        }

        public static Pression NewPression(int vehiculeId, string codeEssieu, int psi)
        {
            return new Pression { VehiculeId = vehiculeId, IdCodeEssieu = codeEssieu, PressionPsi = psi, TypeEssieuId = 3, UpdatedBy = "test", UpdatedDateTime = DateTime.Now };
        }

        private static string Script(string name)
        {
            // Scripts are read from the sql folder under the test output directory.
            return File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sql", name));
        }

        private static void Execute(string connectionString, string sql)
        {
            using (var connection = new MySqlConnection(connectionString))
            {
                connection.Open();
                // The whole text goes in one command, so a multi-statement script runs in a single
                // call.
                new MySqlCommand(sql, connection).ExecuteNonQuery();
            }
        }
    }

    /// <summary>
    /// Test classes marked [Collection("Database")] share one DatabaseFixture instance, so the
    /// database is rebuilt only once for them.
    /// </summary>
    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }
}
