/*
 * Up creates dbo.Manufacturier and Down drops it with all its rows.
 */
using System;
using System.Data.Entity.Migrations;
namespace TPMS.DataAccess.Migrations
{
    public partial class CreateManufacturierTable : DbMigration
    {
        public override void Up()
        {
            // Id is the identity primary key, while Id_manufacturier is a separate required int
            // with no key; Marque is nullable and capped at 50 characters. Neither this migration
            // nor AddedVehiculeManufacturerId adds a foreign key between this table and
            // dbo.Vehicule.
            CreateTable(
                "dbo.Manufacturier",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Id_manufacturier = c.Int(nullable: false),
                        Marque = c.String(maxLength: 50),
                    })
                .PrimaryKey(t => t.Id);
            
        }
        
        public override void Down()
        {
            DropTable("dbo.Manufacturier");
        }
    }
}
