/*
 * Loads Emam rows from the database through OleDb and writes fea_e back. A caller first loads this
 * record's prevent and fix lists for one month. The Fill..._arr methods then split those lists
 * into one bucket per week, and the availability methods read the buckets to decide which Msajed
 * this record may take in a given week. When a restriction flag is set, each available Msajed is
 * scored by Calc_Mohafada_Fea_Value_For_Msajed and the list is sorted by MainDist.
 * Fill_FilteredEmamMasjedFixList must run before FillFixPiority, which reads its result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data.OleDb;
using System.Data;

namespace Mosques
{
    public class Emam
    {
        public int id_e { get; set; }
        public string E_name { get; set; }
        public int fea_e { get; set; }
        public bool No_dis { get; set; }
        public int mhfdID { get;  set; }
        public int mntkID { get;  set; }

        /// <summary>
        /// Null until the matching Load...ByMonthID method runs; the Fill methods that loop over
        /// these lists need them loaded first.
        /// </summary>
        public List<EmamPrevent> emamPreventList;
        public List<EmamMasjedPrevent> emamMasjedPreventList;
        public List<EmamMasjedFix> emamMasjedFixList;

        /// <summary>
        /// Subsets of the loaded lists that apply to one month and week, rebuilt on each call to
        /// the Fill_Filtered methods.
        /// </summary>
        public List<EmamMasjedFix> filteredEmamMasjedFixList;
        public List<EmamMasjedPrevent> filteredEmamMasjedPreventList;
        /// <summary>
        /// Set by FillFixPiority to 0, 10 or 100.
        /// </summary>
        public int fixPriority;
        public DistItem distItem;

        /// <summary>
        /// Indexed by week minus one, so index 0 is week 1; each array is sized to the weeks count
        /// passed to its Fill method.
        /// </summary>
        public List<EmamPrevent>[] emamPreventList_arr;
        public List<EmamMasjedPrevent>[] emamMasjedPreventList_arr;
        public List<Msajed>[] availableMsajedList_arr;

        /// <summary>
        /// Five flags, index 0 for week 1 through index 4 for week 5, each true when any loaded fix
        /// entry covers that week.
        /// </summary>
        public bool[] emamMsajedFix_arr;
        /// <summary>
        /// Reads until the reader is exhausted; the caller owns the reader and closes it. Null
        /// fea_e, mhfd and mntk become -1, while E_name, id_e and No-dis are cast directly and must
        /// not be null.
        /// </summary>
        private static List<Emam> GetListFromReader(OleDbDataReader r)
        {
            List<Emam> itemList = new List<Emam>();

            while (r.Read())
            {
                Emam item = new Emam();
                item.E_name = (string)r["E_name"];
                item.id_e = (int)r["id_e"];
                item.fea_e = System.Convert.IsDBNull(r["fea_e"]) ? -1 : (int)r["fea_e"];
                item.No_dis = (bool)r["No-dis"];
                item.mhfdID = System.Convert.IsDBNull(r["mhfd"]) ? -1 : (int)r["mhfd"];
                item.mntkID = System.Convert.IsDBNull(r["mntk"]) ? -1 : (int)r["mntk"];
                
                itemList.Add(item);

            }
            return itemList;
        }

        /// <summary>
        /// Applies the same column mapping as GetListFromReader to an already filled DataTable,
        /// with the list presized to the row count.
        /// </summary>
        private static List<Emam> GetListFromDT(DataTable dataTable)
        {
            List<Emam> itemList = new List<Emam>(dataTable.Rows.Count);
            Emam item;
            foreach (DataRow dataRow in dataTable.Rows)
            {
                item = new Emam();
                item.E_name = (string)dataRow["E_name"];
                item.id_e = (int)dataRow["id_e"];
                item.fea_e = Convert.IsDBNull(dataRow["fea_e"]) ? -1 : (int)dataRow["fea_e"];
                item.No_dis = (bool)dataRow["No-dis"];
                item.mhfdID = Convert.IsDBNull(dataRow["mhfd"]) ? -1 : (int)dataRow["mhfd"];
                item.mntkID = Convert.IsDBNull(dataRow["mntk"]) ? -1 : (int)dataRow["mntk"];
                
                itemList.Add(item);

            }
            return itemList;
        }

        /// <summary>
        /// Updates only fea_e for the row whose id_e matches. The parameters are added in the SQL's
        /// order because OleDb binds them by position. When no row matches, nothing changes and no
        /// error is raised.
        /// </summary>
        public void Save_Fea_Update()
        {
            string sql = "UPDATE  [tbl_Emam] SET [fea_e]=@fea_e WHERE [id_e]=@id_e";
            OleDbCommand cmd = MyDbConnection.CreateCommandForSql(sql);
            cmd.Parameters.AddWithValue("@fea_e", this.fea_e);
            cmd.Parameters.AddWithValue("@id_e", this.id_e);
            
            cmd.ExecuteNonQuery();

        }

        /// <summary>
        /// Replaces emamPreventList with this id_e's entries for the month;
        /// FillEmamPreventList_arr_FromHisList iterates it.
        /// </summary>
        public void LoadEmamPreventListByMonthID(int pMonthID)
        {
            emamPreventList = EmamPrevent.GetAllByEmemID_MonthID(id_e, pMonthID);
        }

        /// <summary>
        /// An all-year entry, or an all-month entry for pMonth, goes into every week's bucket. Any
        /// other entry goes only into the weeks whose flags are set, and only when its MonthID
        /// equals pMonth. For example, an entry for pMonth with Week2 and Week4 set lands in
        /// buckets 1 and 3. Buckets 0 to 3 are written without a check, so pWeeksNum must be 4 or
        /// 5.
        /// </summary>
        public void FillEmamMsajedPreventList_arr_FromHisList(int pMonth, int pWeeksNum)
        {
            emamMasjedPreventList_arr = new List<EmamMasjedPrevent>[pWeeksNum];

            for (int i = 0; i < pWeeksNum; i++)
            {
                emamMasjedPreventList_arr[i] = new List<EmamMasjedPrevent>();

            }

            foreach (EmamMasjedPrevent emMasjedPrevent in emamMasjedPreventList)
            {
                if (emMasjedPrevent.IsAllYear || (emMasjedPrevent.MonthID == pMonth && emMasjedPrevent.IsAllMonth))
                {
                    emamMasjedPreventList_arr[0].Add(emMasjedPrevent);
                    emamMasjedPreventList_arr[1].Add(emMasjedPrevent);
                    emamMasjedPreventList_arr[2].Add(emMasjedPrevent);
                    emamMasjedPreventList_arr[3].Add(emMasjedPrevent);
                    if (pWeeksNum == 5)
                    {
                        emamMasjedPreventList_arr[4].Add(emMasjedPrevent);

                    }
                }
                else
                {

                    if (emMasjedPrevent.MonthID == pMonth && emMasjedPrevent.Week1)
                    {
                        emamMasjedPreventList_arr[0].Add(emMasjedPrevent);

                    }
                    if (emMasjedPrevent.MonthID == pMonth && emMasjedPrevent.Week2)
                    {
                        emamMasjedPreventList_arr[1].Add(emMasjedPrevent);

                    }
                    if (emMasjedPrevent.MonthID == pMonth && emMasjedPrevent.Week3)
                    {
                        emamMasjedPreventList_arr[2].Add(emMasjedPrevent);

                    }
                    if (emMasjedPrevent.MonthID == pMonth && emMasjedPrevent.Week4)
                    {
                        emamMasjedPreventList_arr[3].Add(emMasjedPrevent);

                    }
                    if (pWeeksNum == 5 && emMasjedPrevent.MonthID == pMonth && emMasjedPrevent.Week5)
                    {
                        emamMasjedPreventList_arr[4].Add(emMasjedPrevent);

                    }
                }
            }
        }

        /// <summary>
        /// Buckets entries the same way as FillEmamMsajedPreventList_arr_FromHisList, except that
        /// there is no all-year case: an entry counts only when its MonthID equals pMonth.
        /// </summary>
        public void FillEmamPreventList_arr_FromHisList(int pMonth, int pWeeksNum)
        {
            emamPreventList_arr = new List<EmamPrevent>[pWeeksNum];

            for (int i = 0; i < pWeeksNum; i++)
            {
                emamPreventList_arr[i] = new List<EmamPrevent>();

            }

            foreach (EmamPrevent emamPrevent in emamPreventList)
            {
                if (emamPrevent.MonthID == pMonth && emamPrevent.IsAllMonth)
                {
                    emamPreventList_arr[0].Add(emamPrevent);
                    emamPreventList_arr[1].Add(emamPrevent);
                    emamPreventList_arr[2].Add(emamPrevent);
                    emamPreventList_arr[3].Add(emamPrevent);
                    if (pWeeksNum == 5)
                    {
                        emamPreventList_arr[4].Add(emamPrevent);

                    }
                }
                else
                {

                    if (emamPrevent.MonthID == pMonth && emamPrevent.Week1)
                    {
                        emamPreventList_arr[0].Add(emamPrevent);

                    }
                    if (emamPrevent.MonthID == pMonth && emamPrevent.Week2)
                    {
                        emamPreventList_arr[1].Add(emamPrevent);

                    }
                    if (emamPrevent.MonthID == pMonth && emamPrevent.Week3)
                    {
                        emamPreventList_arr[2].Add(emamPrevent);

                    }
                    if (emamPrevent.MonthID == pMonth && emamPrevent.Week4)
                    {
                        emamPreventList_arr[3].Add(emamPrevent);

                    }
                    if (pWeeksNum == 5 && emamPrevent.MonthID == pMonth && emamPrevent.Week5)
                    {
                        emamPreventList_arr[4].Add(emamPrevent);

                    }
                }
            }
        }

        /// <summary>
        /// For each week, a Msajed is available unless this record is blocked for that whole week
        /// or blocked from that Msajed in that week. A blocked week keeps an empty list. Both
        /// prevent bucket arrays must already be filled for at least pWeeksNum weeks.
        /// </summary>
        public void FillAvailableMsajedListFrom_All_Msajed(int pMonth, int pWeeksNum, List<Msajed> pMsajedList,bool pIsRestrictMohafadat,bool pIsRestrictFea)
        {
            availableMsajedList_arr = new List<Msajed>[pWeeksNum];
            for (int m = 0; m < pWeeksNum; m++)
            {
                int weekNumber = m + 1;
                availableMsajedList_arr[m] = new List<Msajed>();
                if (!this.IsEmamPreventedInTime(pMonth, weekNumber))
                {

                    foreach (Msajed msajed in pMsajedList)
                    {
                        if (!this.IsEmamPrevented_from_Msajed_InTime(msajed.id_m, pMonth, weekNumber))
                        {
                            availableMsajedList_arr[m].Add(msajed);

                        }
                    }
                    // Scores are computed and the list sorted only when a restriction is on;
                    // otherwise the order of pMsajedList is kept. Each score is written onto its
                    // Msajed before the sort reads it.
                    if (pIsRestrictMohafadat || pIsRestrictFea)
                    {
                        foreach (Msajed msajed in availableMsajedList_arr[m])
                        {
                            Calc_Mohafada_Fea_Value_For_Msajed(msajed, pIsRestrictMohafadat, pIsRestrictFea);
                        }
                        MainDist.SortMsajedListByMohafada_Fea_Value(availableMsajedList_arr[m]);
                    }
                }

            }
        }

        /// <summary>
        /// Single-week version of FillAvailableMsajedListFrom_All_Msajed that returns a new list
        /// instead of storing one. pWeek is 1-based, and a blocked week yields an empty list.
        /// </summary>
        public List<Msajed> GetAvailableMsajedListFrom_All_Msajed(int pMonth, int pWeek, List<Msajed> pMsajedList,bool pIsRestrictMohafadat,bool pIsRestrictFea)
        {
            List<Msajed> availableMsajedList=new List<Msajed>();
           
            if (!this.IsEmamPreventedInTime(pMonth, pWeek))
            {
                

                foreach (Msajed msajed in pMsajedList)
                {
                    if (!this.IsEmamPrevented_from_Msajed_InTime(msajed.id_m, pMonth, pWeek))
                    {
                        availableMsajedList.Add(msajed);

                    }
                }
                if (pIsRestrictMohafadat || pIsRestrictFea)
                {
                    foreach (Msajed msajed in availableMsajedList)
                    {
                        Calc_Mohafada_Fea_Value_For_Msajed(msajed, pIsRestrictMohafadat, pIsRestrictFea);
                    }
                    MainDist.SortMsajedListByMohafada_Fea_Value(availableMsajedList);
                }
            }
            return availableMsajedList;
        }

        /// <summary>
        /// Reads only bucket pWeek - 1. The bucket was filled with the same month and week test
        /// used here, so when pMonth equals the month used to fill it, any entry in the bucket
        /// returns true.
        /// </summary>
        public bool IsEmamPreventedInTime(int pMonth, int pWeek)
        {
            foreach (EmamPrevent emPrevent in emamPreventList_arr[pWeek - 1])
            {//0--4
                if (emPrevent.MonthID == pMonth)
                {
                    if (emPrevent.IsAllMonth)
                    {
                        return true;
                    }
                    else
                    {
                        if ((emPrevent.Week1 && pWeek == 1) ||
                            (emPrevent.Week2 && pWeek == 2) ||
                            (emPrevent.Week3 && pWeek == 3) ||
                            (emPrevent.Week4 && pWeek == 4) ||
                            (emPrevent.Week5 && pWeek == 5))
                        {
                            return true;
                        }
                    }

                }
            }
            return false;
        }

        /// <summary>
        /// Reads only bucket pWeek - 1 and only entries whose MasjedID is pMsajedID. An all-year
        /// entry blocks in any month. Other entries block only when their MonthID is pMonth and
        /// they cover either the whole month or week pWeek.
        /// </summary>
        public bool IsEmamPrevented_from_Msajed_InTime(int pMsajedID, int pMonth, int pWeek)
        {
            foreach (EmamMasjedPrevent emMasjedPrevent in emamMasjedPreventList_arr[pWeek - 1])
            {
                if (emMasjedPrevent.MasjedID == pMsajedID)
                {
                    if (emMasjedPrevent.IsAllYear)
                    {
                        return true;
                    }
                    else if (emMasjedPrevent.MonthID == pMonth && emMasjedPrevent.IsAllMonth)
                    {
                        return true;
                    }
                    else
                    {
                        if ((emMasjedPrevent.MonthID == pMonth && emMasjedPrevent.Week1 && pWeek == 1) ||
                            (emMasjedPrevent.MonthID == pMonth && emMasjedPrevent.Week2 && pWeek == 2) ||
                            (emMasjedPrevent.MonthID == pMonth && emMasjedPrevent.Week3 && pWeek == 3) ||
                            (emMasjedPrevent.MonthID == pMonth && emMasjedPrevent.Week4 && pWeek == 4) ||
                            (emMasjedPrevent.MonthID == pMonth && emMasjedPrevent.Week5 && pWeek == 5))
                        {
                            return true;
                        }
                    }

                }
            }
            return false;
        }

        /// <summary>
        /// FillEmamMsajedPreventList_arr_FromHisList and Fill_FilteredEmamMasjedPreventList both
        /// iterate the list loaded here.
        /// </summary>
        public void LoadEmamMasjedPreventListByMonthID(int pMonthID)
        {
            emamMasjedPreventList = EmamMasjedPrevent.GetAllByEmemID_MonthID(id_e, pMonthID);
        }
        public void LoadEmamMasjedFixListByMonthID(int pMonthID)
        {
            emamMasjedFixList = EmamMasjedFix.GetAllByEmemID_MonthID(id_e, pMonthID);

            // Always five weeks here, whatever week count the month has.
            int weekMax = 5;
            emamMsajedFix_arr = new bool[weekMax];
            foreach (EmamMasjedFix emFix in emamMasjedFixList)
            {
                // An all-year or all-month entry marks every week and ends the scan, because no
                // later entry can set more flags. The entries' MonthID is not compared here; every
                // loaded entry counts.
                if (emFix.IsAllYear || emFix.IsAllMonth)
                {
                    for (int m = 0; m < weekMax; m++)
                    {
                        emamMsajedFix_arr[m] = true;
                    }
                    break;


                }
                if (emFix.Week1)
                {
                    emamMsajedFix_arr[0] = true;
                }
                if (emFix.Week2)
                {
                    emamMsajedFix_arr[1] = true;
                }
                if (emFix.Week3)
                {
                    emamMsajedFix_arr[2] = true;
                }
                if (emFix.Week4)
                {
                    emamMsajedFix_arr[3] = true;
                }
                if (emFix.Week5)
                {
                    emamMsajedFix_arr[4] = true;
                }
            }
        }

        /// <summary>
        /// Adds 10 for the same mhfdID and 20 for the same mntkID, then 10 when fea_m equals fea_e
        /// or 5 when fea_m is lower. The maximum is 40, so the total fits in a byte. Example with
        /// both flags on: same mntkID, different mhfdID, fea_m 2 and fea_e 3 gives 20 + 5 = 25. Two
        /// -1 values compare equal, so unset fields on both sides still score as a match.
        /// </summary>
        public void Calc_Mohafada_Fea_Value_For_Msajed(Msajed pMsajed, bool pIsRestrictMohafadat, bool pIsRestrictFea)
        {
            byte value = 0;
            if (pIsRestrictMohafadat)
            {
                if (pMsajed.mhfdID == this.mhfdID)//نفس المحافظة
                {
                    value += 10;
                }
                if (pMsajed.mntkID == this.mntkID)//نفس المنطقة
                {
                    value += 20;
                }
            }
            if (pIsRestrictFea)
            {
                if (pMsajed.fea_m == this.fea_e)
                {
                    value += 10;
                }
                else
                {
                    if (pMsajed.fea_m < this.fea_e)
                    {
                        value += 5;
                    }
                }
            }
            pMsajed.Mohafada_Fea_Value = value;
        }
        /// <summary>
        /// Returns records whose No-dis is false and that have no all-month prevent row for pMonth,
        /// ordered by id_e. Week-level prevents are left to the checks done in memory.
        /// </summary>
        public static List<Emam> GetAllCandidates(int pMonth)
        {
            string strSQL = "SELECT [id_e],[E_name],[fea_e] ,[No-dis] ,[mhfd] , [mntk] FROM [tbl_Emam] WHERE ([No-dis] = False) AND NOT EXISTS (SELECT ID FROM TblEmamPrevent WHERE (TblEmamPrevent.EmamID = tbl_Emam.[id_e]) AND (MonthID=@MonthID) AND (IsAllMonth=True)) ORDER BY [id_e]";
            OleDbCommand cmd = MyDbConnection.CreateCommandForSql(strSQL);
            cmd.Parameters.AddWithValue("@MonthID", pMonth);
            
            OleDbDataReader dataReader = cmd.ExecuteReader();
            List<Emam> itemList = GetListFromReader(dataReader);
            dataReader.Close();
            return itemList;
        }
        /// <summary>
        /// Uses the same filter as GetAllCandidates, narrowed to records whose mntk equals
        /// pMnatekaID.
        /// </summary>
        public static List<Emam> GetAllByMnatekaID(int pMonth, int pMnatekaID)
        {

            string strSQL = "SELECT tbl_Emam.[id_e] , tbl_Emam.[E_name],tbl_Emam.[fea_e] ,tbl_Emam.[No-dis] ,tbl_Emam.[mhfd] , tbl_Emam.[mntk] FROM tbl_Emam WHERE (tbl_Emam.[No-dis] = False) AND (tbl_Emam.[mntk]  = @mntk )  AND NOT EXISTS (SELECT ID FROM TblEmamPrevent WHERE (TblEmamPrevent.EmamID = tbl_Emam.[id_e]) AND (TblEmamPrevent.MonthID = @MonthID ) AND (TblEmamPrevent.IsAllMonth=True)) ORDER BY [id_e] "; 
            OleDbCommand cmd = MyDbConnection.CreateCommandForSql(strSQL);
            // OleDb binds parameters by position, not name, so they are added in the SQL's order:
            // @mntk, then @MonthID.
            cmd.Parameters.AddWithValue("@mntk", pMnatekaID);
            cmd.Parameters.AddWithValue("@MonthID", pMonth);
            OleDbDataReader dataReader = cmd.ExecuteReader();
            List<Emam> itemList = GetListFromReader(dataReader);
            dataReader.Close();
            return itemList;
        }

        /// <summary>
        /// Keeps the fix entries that apply to week pCurrentWeek of pMonth: all-year entries,
        /// all-month entries for pMonth, or entries for pMonth with that week's flag set.
        /// emamMasjedFixList must be loaded first.
        /// </summary>
        public void Fill_FilteredEmamMasjedFixList(int pMonth, int pCurrentWeek)
        {
            filteredEmamMasjedFixList = new List<EmamMasjedFix>();
            foreach (EmamMasjedFix emamMasjedFix in emamMasjedFixList)
            {
                if (emamMasjedFix.IsAllYear ||
                    (emamMasjedFix.IsAllMonth && emamMasjedFix.MonthID == pMonth) ||
                    (emamMasjedFix.MonthID == pMonth && emamMasjedFix.Week1 && pCurrentWeek == 1) ||
                    (emamMasjedFix.MonthID == pMonth && emamMasjedFix.Week2 && pCurrentWeek == 2) ||
                    (emamMasjedFix.MonthID == pMonth && emamMasjedFix.Week3 && pCurrentWeek == 3) ||
                    (emamMasjedFix.MonthID == pMonth && emamMasjedFix.Week4 && pCurrentWeek == 4) ||
                    (emamMasjedFix.MonthID == pMonth && emamMasjedFix.Week5 && pCurrentWeek == 5))
                {
                        filteredEmamMasjedFixList.Add(emamMasjedFix);
                    

                }
            }
        }

        /// <summary>
        /// Applies the same month and week test as Fill_FilteredEmamMasjedFixList to
        /// emamMasjedPreventList, which must be loaded first.
        /// </summary>
        public void Fill_FilteredEmamMasjedPreventList(int pMonth, int pCurrentWeek)
        {
            filteredEmamMasjedPreventList = new List<EmamMasjedPrevent>();
            foreach (EmamMasjedPrevent emamMasjedPrevent in emamMasjedPreventList)
            {
                if (emamMasjedPrevent.IsAllYear ||
                    (emamMasjedPrevent.IsAllMonth && emamMasjedPrevent.MonthID == pMonth) ||
                    (emamMasjedPrevent.MonthID == pMonth && emamMasjedPrevent.Week1 && pCurrentWeek == 1) ||
                    (emamMasjedPrevent.MonthID == pMonth && emamMasjedPrevent.Week2 && pCurrentWeek == 2) ||
                    (emamMasjedPrevent.MonthID == pMonth && emamMasjedPrevent.Week3 && pCurrentWeek == 3) ||
                    (emamMasjedPrevent.MonthID == pMonth && emamMasjedPrevent.Week4 && pCurrentWeek == 4) ||
                    (emamMasjedPrevent.MonthID == pMonth && emamMasjedPrevent.Week5 && pCurrentWeek == 5))
                {
                    filteredEmamMasjedPreventList.Add(emamMasjedPrevent);

                }
            }
        }

        /// <summary>
        /// Any all-year entry sets 0 and returns at once. Otherwise any all-month entry gives 10,
        /// and week-only entries or an empty list give 100. For example, entries [Week2, all-month]
        /// give 10.
        /// </summary>
        public void FillFixPiority()
        {
            int monthsCounter = 0;
            foreach (EmamMasjedFix item in filteredEmamMasjedFixList)
            {
                if (item.IsAllYear)
                {
                    this.fixPriority = 0;
                    return;
                }
                else
                {
                    if (item.IsAllMonth)
                    {
                        monthsCounter++;
                    }
                }
            }
            if (monthsCounter > 0)
            {
                this.fixPriority = 10;
                return;
            }
            this.fixPriority = 100;

        }

        public override string ToString()
        {
            // Example output: "ID=7:" followed by E_name.
            return "ID=" + id_e.ToString() + ":" + E_name;
        }

        
    }
}
