/*
 * Entity Framework context for the TPMS model that exposes one set per entity and adjusts table
 * naming and one column type before the model is built.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;
using TPMS.Model;

namespace TPMS.DataAccess
{
    public class TPMSDbContext : DbContext
    {
        /// <summary>
        /// "TPMSDb" is looked up as a connection string name in the configuration file, or
        /// otherwise used as the database name.
        /// </summary>
        public TPMSDbContext()
            : base("TPMSDb")
        {
        }

        public DbSet<Pneu> Pneus { get; set; }
        public DbSet<CodeTransfert> CodeTransferts { get; set; }
        public DbSet<Vehicule> Vehicules { get; set; }
        public DbSet<Essieu> Essieus { get; set; }
        public DbSet<Pression> Pressions { get; set; }
        public DbSet<DTProperty> DTProperties { get; set; }
        public DbSet<TransferHistory> TransfersHistories { get; set; }
        public DbSet<TypeEssieu> TypesEssieu { get; set; }
        public DbSet<Valve> Valves { get; set; }
        public DbSet<Manufacturier> Manufacturiers { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            // Without pluralization, each table takes its class name, such as dbo.Vehicule or
            // dbo.Valve, which are the names the migrations use; adding the convention back would
            // change every table name.
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
            // The MySQL provider that the database runs on has no "image" type; longblob holds
            // the same bytes.
            modelBuilder.Entity<DTProperty>().Property(p => p.Lvalue).HasColumnType("longblob");
        }
    }
}
