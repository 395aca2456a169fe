/*
 * Adds a required integer column Id_manufacturier to dbo.Vehicule on Up and drops it on Down, so
 * reverting discards whatever values it held.
 */
using System.Data.Entity.Migrations;
namespace TPMS.DataAccess.Migrations
{
    public partial class AddedVehiculeManufacturerId : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Vehicule", "Id_manufacturier", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Vehicule", "Id_manufacturier");
        }
    }
}
