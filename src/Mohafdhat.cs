/*
 * Loads every tbl_mohafdhat row into Mohafdhat objects through a DataTable, mapping a null
 * mohafdha to an empty string. LoadMnatekaList can then fill each object's Mnateka list by its
 * mh_id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;
using System.Data;

namespace Mosques
{
    public class Mohafdhat
    {
        public int mh_id { get; set; }
        public string mohafdha { get; set; }
        public List<Mnateka> mnatekaList;

        /// <summary>
        /// Replaces mnatekaList, so mh_id must already be set, for example by GetAll.
        /// </summary>
        public void LoadMnatekaList()
        {
            mnatekaList = Mnateka.GetAllByMohafadhaID(mh_id);
        }
        public static List<Mohafdhat> GetAll()
        {
            string strSQL = "SELECT * FROM [tbl_mohafdhat]";
            OleDbCommand cmd = MyDbConnection.CreateCommandForSql(strSQL);
            DataTable dataTable = MyDbConnection.GetDataTableFromCommand(cmd);
            List<Mohafdhat> itemList = new List<Mohafdhat>(dataTable.Rows.Count);
            Mohafdhat item;
            foreach (DataRow dataRow in dataTable.Rows)
            {
                item = new Mohafdhat();
                item.mh_id = (int)dataRow["mh_id"];
                item.mohafdha = Convert.IsDBNull(dataRow["mohafdha"]) ? string.Empty : (string)dataRow["mohafdha"];
                itemList.Add(item);

            }
            return itemList;
        }
    }
}
