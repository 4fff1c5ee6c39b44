/*
 * Opens a new MySQL connection for each call and builds a stored-procedure command whose
 * parameters are read from the server's metadata. It fills those parameters by position from the
 * supplied array. It then either loads the result set into a DataTable or returns the number of
 * affected rows. The connection, command, reader and transaction are disposed before each call
 * returns, so calls share no state.
 */
using System.Configuration;
using System.Data;
using MySqlConnector;

namespace Common.Helpers.DataAccess
{
    /// <summary>
    /// Runs stored procedures on the database named by the HelpersTest connection string. Values
    /// bind to the procedure's parameters in their declared order.
    /// </summary>
    public static class SqlHelper
    {
        public static DataTable GetDataTable(string spName)
        {
            // No values are bound, so this overload suits procedures that take no arguments.
            return GetDataTable(spName, new object[0]);
        }

        public static DataTable GetDataTable(string spName, object[] parameterValues)
        {
            using (MySqlConnection connection = Open())
            using (MySqlCommand command = CreateCommand(connection, spName, parameterValues))
            using (MySqlDataReader reader = command.ExecuteReader())
            {
                DataTable dt = new DataTable();
                // Load reads the whole result set while the reader is still open, so the returned
                // table stays usable after the using blocks close the connection.
                dt.Load(reader);
                return dt;
            }
        }

        public static object ExecuteNonQuery(string spName, object[] parameterValues, bool useTransaction)
        {
            using (MySqlConnection connection = Open())
            using (MySqlCommand command = CreateCommand(connection, spName, parameterValues))
            using (MySqlTransaction transaction = useTransaction ? connection.BeginTransaction() : null)
            {
                command.Transaction = transaction;
                int recordsAffected = command.ExecuteNonQuery();
                if (transaction != null)
                {
                    transaction.Commit();
                }
                // The count is boxed into the object return, for example 1 for a single inserted
                // row.
                return recordsAffected;
            }
        }

        private static MySqlConnection Open()
        {
            MySqlConnection connection = new MySqlConnection(ConfigurationManager.ConnectionStrings["HelpersTest"].ConnectionString);
            connection.Open();
            return connection;
        }

        private static MySqlCommand CreateCommand(MySqlConnection connection, string spName, object[] parameterValues)
        {
            MySqlCommand command = new MySqlCommand(spName, connection);
            command.CommandType = CommandType.StoredProcedure;
            // DeriveParameters needs the connection to be open already; it fills Parameters in the
            // procedure's declared order, which the loop relies on.
            MySqlCommandBuilder.DeriveParameters(command);
            // Fewer values than parameters leaves the later parameters unset; more values fails on
            // the indexer.
            for (int i = 0; i < parameterValues.Length; i++)
            {
                command.Parameters[i].Value = parameterValues[i];
            }
            return command;
        }
    }
}
