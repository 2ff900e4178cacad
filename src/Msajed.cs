using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data;

namespace Mosques
{
    /// <summary>
    /// Mosque row plus the score the distribution sorts it by; ids at or below FAKE_MSAJED_ID
    /// are fake places and PREVENT_DIST_MSAJED_ID marks a week the preacher is unavailable.
    /// </summary>
    public class Msajed
    {
        public const int PREVENT_DIST_MSAJED_ID = -1;
        public const int FAKE_MSAJED_ID = -1000;
        public const string FAKE_MSAJED_NAME = "بدون مسجد";

        public int id_m { get; set; }
        public string msjed { get; set; }
        public int fea_m { get; set; }
        public int mhfdID { get; set; }
        public int mntkID { get; set; }

        public byte Mohafada_Fea_Value;

        private static List<Msajed> GetListFromDT(DataTable dataTable)
        {
            List<Msajed> itemList = new List<Msajed>(dataTable.Rows.Count);
            Msajed item;
            foreach (DataRow dataRow in dataTable.Rows)
            {
                item = new Msajed();
                item.id_m = (int)dataRow["id_m"];
                item.msjed = (string)dataRow["msjed"];
                // A null grade, region or area becomes -1, as in Emam.
                item.fea_m = Convert.IsDBNull(dataRow["fea_m"]) ? -1 : (int)dataRow["fea_m"];
                item.mhfdID = Convert.IsDBNull(dataRow["mhfd"]) ? -1 : (int)dataRow["mhfd"];
                item.mntkID = Convert.IsDBNull(dataRow["mntk"]) ? -1 : (int)dataRow["mntk"];

                itemList.Add(item);
            }
            return itemList;
        }

        public static List<Msajed> GetAll()
        {
            string strSQL = "SELECT * FROM [tbl_Msajed] ORDER BY [id_m]";
            OleDbCommand cmd = MyDbConnection.CreateCommandForSql(strSQL);
            DataTable dataTable = MyDbConnection.GetDataTableFromCommand(cmd);
            return GetListFromDT(dataTable);
        }
    }
}
