/*
 * Keeps one shared open connection, replacing it whenever the static ConnectionString no longer
 * matches it, and builds commands on it and DataTables from them.
 */
using System.Configuration;
using System.Data;
using System.Data.OleDb;

namespace Mosques
{
    /// <summary>
    /// One shared open connection to the database named by the "Mosques" connection string of
    /// App.config; setting ConnectionString points it at another database.
    /// </summary>
    public class MyDbConnection
    {
        /// <summary>
        /// Null when App.config has no "Mosques" entry.
        /// </summary>
        public static string ConnectionString = ConfigurationManager.ConnectionStrings["Mosques"]?.ConnectionString;

        private static OleDbConnection mConnection;

        private static OleDbConnection GetOpenConnection()
        {
            // Assigning a new ConnectionString takes effect on the next command, which closes the
            // old connection and opens one to the new database.
            if (mConnection == null || mConnection.ConnectionString != ConnectionString)
            {
                if (mConnection != null)
                {
                    mConnection.Close();
                }
                mConnection = new OleDbConnection(ConnectionString);
                mConnection.Open();
            }
            return mConnection;
        }

        public static OleDbCommand CreateCommandForSql(string pSql)
        {
            return new OleDbCommand(pSql, GetOpenConnection());
        }

        public static DataTable GetDataTableFromCommand(OleDbCommand pCommand)
        {
            DataTable dataTable = new DataTable();
            // Fill runs the command on the connection it was created with.
            new OleDbDataAdapter(pCommand).Fill(dataTable);
            return dataTable;
        }
    }
}
