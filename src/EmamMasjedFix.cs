using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace Mosques
{
    public class EmamMasjedFix
    {
        public int ID;
        public int EmamID;
        public int MasjedID;
        public int MonthID;
        public bool IsAllYear;
        public bool IsAllMonth;
        public bool Week1;
        public bool Week2;
        public bool Week3;
        public bool Week4;
        public bool Week5;
        public Msajed msajedRef;


        /// <summary>
        /// Returns the places one preacher is fixed to in one month, with his all-year fixes of
        /// any month; empty when none exist.
        /// </summary>
        public static List<EmamMasjedFix> GetAllByEmemID_MonthID(long pEmamID, int pMonthID)
      {
          string sql = "SELECT * FROM [TblEmamMasjedFix] WHERE ([EmamID] = @EmamID) AND ((MonthID=@MonthID) OR (IsAllYear=True))";
          OleDbCommand command = MyDbConnection.CreateCommandForSql(sql);
          command.Parameters.AddWithValue("@EmamID", pEmamID);
          command.Parameters.AddWithValue("@MonthID", pMonthID);

          DataTable dataTable = MyDbConnection.GetDataTableFromCommand(command);


          List<EmamMasjedFix> retList = new List<EmamMasjedFix>(dataTable.Rows.Count);
          foreach (DataRow dataRow in dataTable.Rows)
          {
              EmamMasjedFix oSurah = new EmamMasjedFix();
              oSurah.ID = (int)dataRow["ID"];
              oSurah.EmamID = (int)dataRow["EmamID"];
              oSurah.MasjedID = (int)dataRow["MasjedID"];
              oSurah.MonthID = (int)dataRow["MonthID"];
              oSurah.IsAllYear = (bool)dataRow["IsAllYear"];
              oSurah.IsAllMonth = (bool)dataRow["IsAllMonth"];
              oSurah.Week1 = (bool)dataRow["Week1"];
              oSurah.Week2 = (bool)dataRow["Week2"];
              oSurah.Week3 = (bool)dataRow["Week3"];
              oSurah.Week4 = (bool)dataRow["Week4"];
              oSurah.Week5 = (bool)dataRow["Week5"];

              retList.Add(oSurah);
          }

          return retList;
      }
    }
}
