/*
 * Migration whose Up and Down both do nothing, so applying or reverting it leaves the schema
 * unchanged.
 */
using System.Data.Entity.Migrations;
namespace TPMS.DataAccess.Migrations
{
    public partial class AddedOneToManyRelations : DbMigration
    {
        public override void Up()
        {
        }
        
        public override void Down()
        {
        }
    }
}
