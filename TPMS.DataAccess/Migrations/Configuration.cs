/*
 * Migration settings for TPMSDbContext that route generated SQL through a MariaDB generator and
 * add no seed data.
 */
namespace TPMS.DataAccess.Migrations
{
    using System.Data.Entity;
    using System.Data.Entity.Migrations;

    internal sealed class Configuration : DbMigrationsConfiguration<TPMSDbContext>
    {
        public Configuration()
        {
            // Schema changes happen only through explicit migration classes such as the ones in
            // this folder.
            AutomaticMigrationsEnabled = false;
            // Any migration run against the "MySql.Data.MySqlClient" provider has its SQL produced
            // by MariaDbMigrationSqlGenerator.
            SetSqlGenerator("MySql.Data.MySqlClient", new MariaDbMigrationSqlGenerator());
        }

        /// <summary>
        /// Empty, so running migrations inserts no rows.
        /// </summary>
        protected override void Seed(TPMSDbContext context)
        {
        }
    }
}
