/*
 * Loads the TblEmamPrevent rows for one EmamID and one MonthID into EmamPrevent objects whose
 * fields mirror those columns. The static method builds a parameterized OleDb command through
 * MyDbConnection, fills a DataTable from it, and copies each row into a new object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace Mosques
{
    public class EmamPrevent
    {
        public int ID;
        public int EmamID;
        public int MonthID;
        public bool IsAllMonth;
        public bool Week1;
        public bool Week2;
        public bool Week3;
        public bool Week4;
        public bool Week5;


        public static List<EmamPrevent> GetAllByEmemID_MonthID(long pEmamID, int pMonthID)
      {
          string sql = "SELECT * FROM [TblEmamPrevent] WHERE ([EmamID] = @EmamID) AND (MonthID=@MonthID)";
          OleDbCommand command = MyDbConnection.CreateCommandForSql(sql);
          // OleDb binds parameters by position, not by name, so these must be added in the same
          // order as the placeholders appear in the SQL.
          command.Parameters.AddWithValue("@EmamID", pEmamID);
          command.Parameters.AddWithValue("@MonthID", pMonthID);

          DataTable dataTable = MyDbConnection.GetDataTableFromCommand(command);
          
          
          // No matching rows gives an empty list, not null.
          List<EmamPrevent> retList = new List<EmamPrevent>(dataTable.Rows.Count);
          foreach (DataRow dataRow in dataTable.Rows)
          {
              EmamPrevent item = new EmamPrevent();
              item.ID = (int)dataRow["ID"];
              item.EmamID = (int)dataRow["EmamID"];
              item.MonthID= (int)dataRow["MonthID"];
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
