/*
 * Checks whether a given value appears in the [Qu] column of [tblPass], using a parameterized
 * query built through MyDbConnection so the value is never pasted into the SQL text.
 */
namespace Mosques
{
    using System.Data.OleDb;
    using System.Windows.Forms;

    public class TblPass
    {
        //--------------------------------------------------------------------
        /// <summary>
        /// Returns true if the given pass is in the database.</summary>
        public static bool IsPassValid(string pPass)
        {
            // Create the SQL code string.
            string sqlCode = "SELECT TOP 1 [Qu] FROM [tblPass] WHERE [Qu] = @Qu";

            // Create the command.
            OleDbCommand oleDbCommand =
                MyDbConnection.CreateCommandForSql(sqlCode);

            // Add the parameters;
            oleDbCommand.Parameters.AddWithValue("@Qu", pPass);

            // Execute, evaluate and close the reader.
            OleDbDataReader oleDbDataReader = oleDbCommand.ExecuteReader();
            // HasRows must be read before the reader is closed; TOP 1 is enough because only the
            // presence of a match matters, so no match yields false.
            bool isValid = oleDbDataReader.HasRows;
            oleDbDataReader.Close();
            return isValid;
        }
    }
}
