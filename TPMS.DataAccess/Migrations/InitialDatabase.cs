/*
 * Replaces two optional link columns, Vehicule_Id on dbo.Valve and CodeTransfert_Id on
 * dbo.TransferHistory, with required columns VehiculeId and CodeTransfertId whose foreign keys
 * cascade deletes, then drops the older IdVehicule and CodeTransferId columns. Down undoes each
 * step in reverse order.
 */
using System.Data.Entity.Migrations;
namespace TPMS.DataAccess.Migrations
{
    public partial class InitialDatabase : DbMigration
    {
        public override void Up()
        {
            // The foreign keys and indexes reference the old columns, so they must go before the
            // rename and type change.
            DropForeignKey("dbo.Valve", "Vehicule_Id", "dbo.Vehicule");
            DropForeignKey("dbo.TransferHistory", "CodeTransfert_Id", "dbo.CodeTransfert");
            DropIndex("dbo.Valve", new[] { "Vehicule_Id" });
            DropIndex("dbo.TransferHistory", new[] { "CodeTransfert_Id" });
            RenameColumn(table: "dbo.Valve", name: "Vehicule_Id", newName: "VehiculeId");
            RenameColumn(table: "dbo.TransferHistory", name: "CodeTransfert_Id", newName: "CodeTransfertId");
            // The columns become NOT NULL, so every existing row needs a value there.
            AlterColumn("dbo.Valve", "VehiculeId", c => c.Int(nullable: false));
            AlterColumn("dbo.TransferHistory", "CodeTransfertId", c => c.Int(nullable: false));
            // Indexes and keys are rebuilt only after the columns have their final name and type.
            CreateIndex("dbo.Valve", "VehiculeId");
            CreateIndex("dbo.TransferHistory", "CodeTransfertId");
            // With cascade delete, deleting a Vehicule also deletes its Valve rows, and deleting a
            // CodeTransfert deletes its TransferHistory rows.
            AddForeignKey("dbo.Valve", "VehiculeId", "dbo.Vehicule", "Id", cascadeDelete: true);
            AddForeignKey("dbo.TransferHistory", "CodeTransfertId", "dbo.CodeTransfert", "Id", cascadeDelete: true);
            // The values in these columns are lost here.
            DropColumn("dbo.Valve", "IdVehicule");
            DropColumn("dbo.TransferHistory", "CodeTransferId");
        }
        
        public override void Down()
        {
            // Down re-creates the dropped columns but not their old values.
            AddColumn("dbo.TransferHistory", "CodeTransferId", c => c.Int(nullable: false));
            AddColumn("dbo.Valve", "IdVehicule", c => c.Int(nullable: false));
            DropForeignKey("dbo.TransferHistory", "CodeTransfertId", "dbo.CodeTransfert");
            DropForeignKey("dbo.Valve", "VehiculeId", "dbo.Vehicule");
            DropIndex("dbo.TransferHistory", new[] { "CodeTransfertId" });
            DropIndex("dbo.Valve", new[] { "VehiculeId" });
            AlterColumn("dbo.TransferHistory", "CodeTransfertId", c => c.Int());
            AlterColumn("dbo.Valve", "VehiculeId", c => c.Int());
            RenameColumn(table: "dbo.TransferHistory", name: "CodeTransfertId", newName: "CodeTransfert_Id");
            RenameColumn(table: "dbo.Valve", name: "VehiculeId", newName: "Vehicule_Id");
            CreateIndex("dbo.TransferHistory", "CodeTransfert_Id");
            CreateIndex("dbo.Valve", "Vehicule_Id");
            // The restored foreign keys have no cascade delete, matching the columns before Up.
            AddForeignKey("dbo.TransferHistory", "CodeTransfert_Id", "dbo.CodeTransfert", "Id");
            AddForeignKey("dbo.Valve", "Vehicule_Id", "dbo.Vehicule", "Id");
        }
    }
}
