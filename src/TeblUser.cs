/*
 * Checks a password against the TeblUser table, accepting it only when some row with that exact
 * password also has CanUpdate set.
 */
using System.Data.OleDb;

namespace Mosques {
    public class TeblUser {
        public static bool IsPassValid(string pPass) {
            string SQL  = "SELECT TOP 1 [Passwd] FROM [TeblUser] WHERE (CanUpdate=True)AND([Passwd] = @Passwd)";
            OleDbCommand Cmd = MyDbConnection.CreateCommandForSql(SQL);
            // OleDb binds parameters by position, so the single placeholder receives this value.
            Cmd.Parameters.AddWithValue("@Passwd",pPass);
            OleDbDataReader Reader = Cmd.ExecuteReader();
            // Any returned row means valid; with no match the result is false.
            bool IsValid = Reader.HasRows;
            Reader.Close();
            return IsValid;
        }
    }
}
