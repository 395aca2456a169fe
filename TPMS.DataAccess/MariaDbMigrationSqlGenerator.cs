/*
 * The MySQL provider's migration SQL keeps the "dbo." schema in the table name of a dropped
 * foreign key, and renames a column by looking its type up in every database the user can see.
 * This generator, which the migrations Configuration sets, gives MariaDB the plain table name
 * and its own RENAME COLUMN.
 */
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Sql;
using MySql.Data.Entity;

namespace TPMS.DataAccess
{
    public class MariaDbMigrationSqlGenerator : MySqlMigrationSqlGenerator
    {
        protected override MigrationStatement Generate(DropForeignKeyOperation op)
        {
            // The default name is built from the table names, so it is fixed before they change.
            op.Name = op.Name;
            op.DependentTable = op.DependentTable.Replace("dbo.", "");
            return base.Generate(op);
        }

        protected override MigrationStatement Generate(RenameColumnOperation op)
        {
            return new MigrationStatement
            {
                Sql = "alter table `" + op.Table.Replace("dbo.", "") + "` rename column `" + op.Name + "` to `" + op.NewName + "`"
            };
        }
    }
}
