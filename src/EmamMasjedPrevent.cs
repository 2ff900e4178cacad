/*
 * Loads from TblEmamMasjedPrevent the places one preacher is barred from, as plain field records.
 * The static loader builds a parameterized OLE DB command through MyDbConnection, reads the result
 * into a DataTable and copies each column into a new record.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace Mosques
{
    public class EmamMasjedPrevent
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


        /// <summary>
        /// Returns the places one preacher is barred from in one month, with his all-year bars of
        /// any month; empty when none exist.
        /// </summary>
        public static List<EmamMasjedPrevent> GetAllByEmemID_MonthID(long pEmamID, int pMonthID)
      {
          // All-year rows match whatever MonthID they carry; a month-only row matches just its own
          // month.
          string sql = "SELECT * FROM [TblEmamMasjedPrevent] WHERE ([EmamID] = @EmamID) AND ((MonthID=@MonthID) OR (IsAllYear=True))";
          OleDbCommand command = MyDbConnection.CreateCommandForSql(sql);
          // Positional binding in OLE DB means the parameter order must follow the placeholders in
          // the SQL, not their names.
          command.Parameters.AddWithValue("@EmamID", pEmamID);
          command.Parameters.AddWithValue("@MonthID", pMonthID);

          DataTable dataTable = MyDbConnection.GetDataTableFromCommand(command);


          // Sized from the row count; no rows gives an empty list.
          List<EmamMasjedPrevent> retList = new List<EmamMasjedPrevent>(dataTable.Rows.Count);
          foreach (DataRow dataRow in dataTable.Rows)
          {
              EmamMasjedPrevent item = new EmamMasjedPrevent();
              // A DBNull in any of these columns makes its cast throw InvalidCastException and
              // stops the whole load.
              item.ID = (int)dataRow["ID"];
              item.EmamID = (int)dataRow["EmamID"];
              item.MasjedID = (int)dataRow["MasjedID"];
              item.MonthID = (int)dataRow["MonthID"];
              item.IsAllYear = (bool)dataRow["IsAllYear"];
              item.IsAllMonth = (bool)dataRow["IsAllMonth"];
              item.Week1 = (bool)dataRow["Week1"];
              item.Week2 = (bool)dataRow["Week2"];
              item.Week3 = (bool)dataRow["Week3"];
              item.Week4 = (bool)dataRow["Week4"];
              item.Week5 = (bool)dataRow["Week5"];

              retList.Add(item);
          }

          return retList;
      }
    }
}
