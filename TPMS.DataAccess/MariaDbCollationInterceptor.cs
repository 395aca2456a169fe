/*
 * MariaDB 10.10 and later list collations without an id in SHOW COLLATION, and name utf8
 * utf8mb3; the MySQL connector reads that list when it opens a connection and knows neither.
 * Named in the connection string (commandinterceptors=...), this interceptor gives it the
 * collations that have an id, with utf8mb3 under its older name utf8.
 */
using System.Data;
using MySql.Data.MySqlClient;

namespace TPMS.DataAccess
{
    public class MariaDbCollationInterceptor : BaseCommandInterceptor
    {
        private const string Query =
            "SELECT ID AS id, IF(CHARACTER_SET_NAME = 'utf8mb3', 'utf8', CHARACTER_SET_NAME) AS charset " +
            "FROM information_schema.COLLATIONS WHERE ID IS NOT NULL";

        public override bool ExecuteReader(string sql, CommandBehavior behavior, ref MySqlDataReader returnValue)
        {
            if (sql != "SHOW COLLATION")
                return false;
            returnValue = new MySqlCommand(Query, ActiveConnection).ExecuteReader(behavior);
            return true;
        }
    }
}
