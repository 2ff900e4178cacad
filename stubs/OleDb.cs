// Stand-in for System.Data.OleDb, built only off Windows, where Mono's OleDb is not implemented
// and no Access engine runs. It holds just the members that Mosques calls and hands the work to
// SQLite (Mono.Data.Sqlite) on the file that the connection string's Data Source names.
// As OLE DB does, parameters bind by position: each @name in the SQL takes the next parameter
// in the order they were added. Access's "SELECT TOP n" becomes SQLite's "LIMIT n".
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection
    {
        internal readonly SqliteConnection sqlite;

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            sqlite = new SqliteConnection("Data Source=" + builder["Data Source"] + ";FailIfMissing=True");
        }

        public string ConnectionString { get; private set; }

        public void Open()
        {
            sqlite.Open();
        }

        public void Close()
        {
            sqlite.Close();
        }
    }

    public class OleDbParameterCollection
    {
        internal readonly List<object> values = new List<object>();

        public void AddWithValue(string parameterName, object value)
        {
            values.Add(value);
        }
    }

    public class OleDbCommand
    {
        private static readonly Regex topRegex = new Regex(@"^\s*SELECT\s+TOP\s+(\d+)\s+(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex parameterRegex = new Regex(@"@\w+");

        private readonly string commandText;
        private readonly OleDbConnection connection;

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            commandText = cmdText;
            this.connection = connection;
            Parameters = new OleDbParameterCollection();
        }

        public OleDbParameterCollection Parameters { get; private set; }

        internal SqliteCommand ToSqlite()
        {
            string sql = commandText;
            Match top = topRegex.Match(sql);
            if (top.Success)
            {
                sql = "SELECT " + top.Groups[2].Value.TrimEnd().TrimEnd(';') + " LIMIT " + top.Groups[1].Value;
            }
            int position = 0;
            sql = parameterRegex.Replace(sql, m => "@p" + position++);
            SqliteCommand command = new SqliteCommand(sql, connection.sqlite);
            for (int i = 0; i < position; i++)
            {
                command.Parameters.AddWithValue("@p" + i, Parameters.values[i]);
            }
            return command;
        }

        public OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(ToSqlite().ExecuteReader());
        }

        public int ExecuteNonQuery()
        {
            return ToSqlite().ExecuteNonQuery();
        }
    }

    public class OleDbDataReader
    {
        private readonly SqliteDataReader reader;

        internal OleDbDataReader(SqliteDataReader reader)
        {
            this.reader = reader;
        }

        public bool HasRows
        {
            get { return reader.HasRows; }
        }

        public object this[string name]
        {
            get { return reader[name]; }
        }

        public bool Read()
        {
            return reader.Read();
        }

        public void Close()
        {
            reader.Close();
        }
    }

    public class OleDbDataAdapter
    {
        private readonly OleDbCommand selectCommand;

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            this.selectCommand = selectCommand;
        }

        public int Fill(DataTable dataTable)
        {
            return new SqliteDataAdapter(selectCommand.ToSqlite()).Fill(dataTable);
        }
    }
}
