/*
 * Reads rows of tbl_mnatek into Mnateka objects, either every row or only those whose mh_id
 * matches a given value. Both public methods build a command through MyDbConnection, load a
 * DataTable and hand it to GetListFromDT, which does the row-to-object copy. isChecked is never
 * read from the database and starts false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

namespace Mosques
{
    public class Mnateka
    {

        public int mh_id;
        
        public int mn_id { get; set; }
        public string mnteka { get; set; }

        public bool isChecked = false;



        private static List<Mnateka> GetListFromDT(DataTable dataTable)
        {

            List<Mnateka> retList = new List<Mnateka>(dataTable.Rows.Count);
            
            foreach (DataRow dataRow in dataTable.Rows)
            {
                Mnateka item = new Mnateka();
                item.mn_id = (int)dataRow["mn_id"];
                // A NULL mh_id becomes -1 so callers can test for -1 instead of DBNull; casting
                // DBNull straight to int would throw.
                item.mh_id = (Convert.IsDBNull(dataRow["mh_id"]))? -1 : (int)dataRow["mh_id"];
                item.mnteka = (string)dataRow["mnteka"];

                retList.Add(item);
            }

            return retList;
        }


        public static List<Mnateka> GetAllByMohafadhaID(long pMh_id) 
        {
            string sql = "SELECT * FROM [tbl_mnatek] WHERE [mh_id] = @mh_id";
            OleDbCommand command = MyDbConnection.CreateCommandForSql(sql);
            command.Parameters.AddWithValue("@mh_id", pMh_id);

            DataTable dt = MyDbConnection.GetDataTableFromCommand(command);

            // Returns an empty list when no row has this mh_id.
            List<Mnateka> retList = GetListFromDT(dt);

            return retList;
        }

        public static List<Mnateka> GetAll() 
        {
            string sql = "SELECT * FROM [tbl_mnatek]";
            OleDbCommand command = MyDbConnection.CreateCommandForSql(sql);

            DataTable dt = MyDbConnection.GetDataTableFromCommand(command);

            List<Mnateka> retList = GetListFromDT(dt);

            return retList;
        }


    }
}
