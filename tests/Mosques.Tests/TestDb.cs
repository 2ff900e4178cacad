/*
 * Gives each test an empty database built from schema.sql, plus insert helpers that fill it. The
 * connection string is static and shared by the program and every test. That is why test
 * parallelization is turned off for the assembly: two tests running at once would repoint each
 * other's database. Create must run before any Exec or helper call.
 */
using System;
using System.IO;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Mosques.Tests
{
    /// <summary>
    /// Makes a new database from db/schema.sql for each test, points MyDbConnection at it and
    /// fills it through the program's own connection, with parameters bound in order.
    /// </summary>
    public static class TestDb
    {
        public static void Create()
        {
            // A GUID in the file name keeps every test's database apart.
            string path = Path.Combine(Path.GetTempPath(), "mosques-test-" + Guid.NewGuid().ToString("N") + ".mdb");
            File.WriteAllBytes(path, new byte[0]);
            MyDbConnection.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + path;
            // schema.sql is read from the test output folder. Because statements are split on ';',
            // none may hold a semicolon inside a literal. Blank pieces, such as the one after the
            // last ';', are skipped.
            string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql"));
            foreach (string statement in schema.Split(';'))
            {
                if (statement.Trim().Length > 0)
                {
                    Exec(statement);
                }
            }
        }

        public static void Exec(string pSql, params object[] pValues)
        {
            var command = MyDbConnection.CreateCommandForSql(pSql);
            foreach (object value in pValues)
            {
                // Every parameter gets the same name because OLE DB binds by position. Values must
                // therefore come in the order their placeholders appear. A null becomes
                // DBNull.Value, so an empty int? is stored as NULL.
                command.Parameters.AddWithValue("@p", value ?? DBNull.Value);
            }
            command.ExecuteNonQuery();
        }

        public static void AddEmam(int pID, string pName, int? pFea, int? pMhfd, int? pMntk, bool pNoDis = false)
        {
            // The values follow the column order, so pNoDis goes before pMhfd and pMntk, not where
            // it sits among the method's arguments.
            Exec("INSERT INTO [tbl_Emam] ([id_e], [E_name], [fea_e], [No-dis], [mhfd], [mntk]) VALUES (@id_e, @E_name, @fea_e, @No_dis, @mhfd, @mntk)",
                pID, pName, pFea, pNoDis, pMhfd, pMntk);
        }

        public static void AddMsajed(int pID, string pName, int? pFea, int? pMhfd, int? pMntk)
        {
            Exec("INSERT INTO [tbl_Msajed] ([id_m], [msjed], [fea_m], [mhfd], [mntk]) VALUES (@id_m, @msjed, @fea_m, @mhfd, @mntk)",
                pID, pName, pFea, pMhfd, pMntk);
        }

        /// <summary>
        /// A row of TblEmamPrevent; pWeeks are the 1-based weeks flagged.
        /// </summary>
        public static void AddEmamPrevent(int pID, int pEmamID, int pMonthID, bool pIsAllMonth, params int[] pWeeks)
        {
            Exec("INSERT INTO [TblEmamPrevent] ([ID], [EmamID], [MonthID], [IsAllMonth], [Week1], [Week2], [Week3], [Week4], [Week5]) VALUES (@ID, @EmamID, @MonthID, @IsAllMonth, @W1, @W2, @W3, @W4, @W5)",
                pID, pEmamID, pMonthID, pIsAllMonth, Flag(pWeeks, 1), Flag(pWeeks, 2), Flag(pWeeks, 3), Flag(pWeeks, 4), Flag(pWeeks, 5));
        }

        /// <summary>
        /// A row of TblEmamMasjedPrevent or TblEmamMasjedFix; pWeeks are the 1-based weeks flagged.
        /// </summary>
        public static void AddEmamMasjed(string pTable, int pID, int pEmamID, int pMasjedID, int pMonthID, bool pIsAllYear, bool pIsAllMonth, params int[] pWeeks)
        {
            // The table name goes straight into the SQL, so it must be one of the two tables that
            // have these columns.
            Exec("INSERT INTO [" + pTable + "] ([ID], [EmamID], [MasjedID], [MonthID], [IsAllYear], [IsAllMonth], [Week1], [Week2], [Week3], [Week4], [Week5]) VALUES (@ID, @EmamID, @MasjedID, @MonthID, @IsAllYear, @IsAllMonth, @W1, @W2, @W3, @W4, @W5)",
                pID, pEmamID, pMasjedID, pMonthID, pIsAllYear, pIsAllMonth, Flag(pWeeks, 1), Flag(pWeeks, 2), Flag(pWeeks, 3), Flag(pWeeks, 4), Flag(pWeeks, 5));
        }

        private static bool Flag(int[] pWeeks, int pWeek)
        {
            // A week number outside 1 to 5 sets no flag, and a week listed twice is still one
            // flag.
            return Array.IndexOf(pWeeks, pWeek) >= 0;
        }
    }
}
