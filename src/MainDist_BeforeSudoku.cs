/*
 * Builds a month's mosque schedule as a grid: one DistItem row per Emam and one cell per week. A 0
 * cell is empty, and Msajed.PREVENT_DIST_MSAJED_ID marks a week the Emam is unavailable. Run sets
 * the order: shuffle mosques and Emams, build rows and the id dictionary, place fixed assignments,
 * sort the most constrained rows first, mark unavailable weeks, then let the recursive
 * TryDistribute fill the remaining cells row by row. Two repair passes follow:
 * TryReDistributeForEmpty gives each week's unused mosques to rows still empty that week, and
 * HandleUnfairnessBasedOnEmptyCount moves mosques from rows with few empty cells to comparable
 * rows with many. Most placements allow a mosque only once per week column and once per row, and
 * never where the Emam has a ban for that week.
 */
namespace Mosques {
  using System;
  using System.Collections.Generic;

  public class MainDist_BeforeSudoku {
    /// <summary>
    /// When either this flag or IsRestrictFea is set, GetMsajedListForNormalEmam scores each
    /// candidate mosque against the Emam and orders candidates best-first. When both are false,
    /// candidates keep msajedList order, which Run shuffles.
    /// </summary>
    public bool IsRestrictMohafadat;
    public bool IsRestrictFea;

    /// <summary>
    /// Compared with the MonthID of every time ban and mosque ban, so only bans recorded for this
    /// month take effect, apart from mosque bans marked IsAllYear.
    /// </summary>
    public int Month;
    public List<Emam> emamList;
    public List<Msajed> msajedList;
    public List<DistItem> distItemList;

    /// <summary>
    /// Number of week cells per row. FillDistItemListWithMsajedObjectsFromDict accepts only 4 or 5,
    /// while the per-week helpers accept any week from 1 to 5. Cell 5 is counted as empty only when
    /// this is 5.
    /// </summary>
    public int WeeksNum;
    /// <summary>
    /// Set from TryDistribute in Run. Every stopping point of that walk returns true, so it is
    /// false only if a deeper call reports failure.
    /// </summary>
    public bool IsOk;
    public string error = string.Empty;

    /// <summary>
    /// Emams with at least one fixed-mosque entry, collected once by RunForFixed. The ByWeek list
    /// below is rebuilt for each week from this list.
    /// </summary>
    List<Emam> fixedEmamList;
    List<Emam> preventedEmamList;

    List<Emam> fixedEmamListByWeek;
    List<Emam> preventedEmamListByWeek;

    /// <summary>
    /// Built by InitDistList from msajedList and keyed by id_m. Dictionary.Add throws on a
    /// duplicate id, so mosque ids must be unique.
    /// </summary>
    public Dictionary<int, Msajed> msajedDict;
    /// <summary>
    /// Checked at the start of every TryDistribute step. Setting it true makes each step return
    /// true at once, leaving later cells as they are. Run resets it to false before starting.
    /// </summary>
    public bool IsStop;

    CryptoRandom rand = new CryptoRandom();

    /// <summary>
    /// For each week, takes the Emams whose mosque bans apply to that week and who are available by
    /// time. A cell is written only when such an Emam has exactly one or two candidate mosques, and
    /// the first candidate is placed, which is the best-scored one when restrictions are on. The
    /// walk runs from the end of each week's list.
    /// </summary>
    public void RunForPrevented() {
      this.preventedEmamList = this.GetEmamListWithPrevented();

      for (int week = 1; week <= this.WeeksNum; week++) {
        this.preventedEmamListByWeek = this.FilterPreventedEmamListByWeek(week);

        for (int i = this.preventedEmamListByWeek.Count - 1; i >= 0; i--) {
          Emam emam = this.preventedEmamListByWeek[i];
          if (this.IsEmamValidByTime(emam, week) == true) {
            List<Msajed> list = this.GetMsajedListForNormalEmam(emam, week);
            if (list.Count == 1 || list.Count == 2) {
              this.PutMsajedIDInDistItem_Week(emam.distItem, week, list[0].id_m);
            }
          }
        }
      }  
    }

    public void RunForFixed() {
      // Built once. The per-week filtering below mutates each Emam's filtered fix list and
      // priority on every pass, so the same Emam objects are reused across weeks.
      this.fixedEmamList = this.GetEmamListWithFixed();
      for (int week = 1; week <= this.WeeksNum; week++) {
        this.fixedEmamListByWeek = this.FilterFixedEmamListByWeek(week);
        // Sorting descending and then walking the list from the end means the lowest fixPriority,
        // the highest priority, is placed first within each week.
        this.SortFixedEmamListByFixPriority_ReverseOrder();
        
        for (int i = this.fixedEmamListByWeek.Count - 1; i >= 0 ; i--) {
          Emam emam = this.fixedEmamListByWeek[i];
          // Takes the first fix entry whose mosque id exists in msajedDict. If none exists, or an
          // Emam placed earlier already holds it this week, the cell stays untouched.
          Msajed msajed = this.GetMsajedForFixedEmam(emam);

          // The column check keeps two fixed Emams from sharing a mosque in one week. The first
          // one placed, which has the lowest fixPriority, wins.
          if (msajed != null && this.IsMsajedValidInWeek_Vertically(msajed.id_m, week)) {
            this.PutMsajedIDInDistItem_Week(emam.distItem, week, msajed.id_m);
          }
        }
      }
    }

    /// <summary>
    /// Keeps only Emams with a mosque ban that applies to pWeek. Fill_FilteredEmamMasjedPreventList
    /// rewrites each Emam's filtered list for that week.
    /// </summary>
    private List<Emam> FilterPreventedEmamListByWeek(int pWeek) {
      List<Emam> emamListByWeek = new List<Emam>();
      foreach (Emam emam in this.preventedEmamList) {
        emam.Fill_FilteredEmamMasjedPreventList(Month, pWeek);
        if (emam.filteredEmamMasjedPreventList.Count != 0) {
          emamListByWeek.Add(emam);
        }
      }
      return emamListByWeek;
    }

    /// <summary>
    /// Keeps only Emams with a fix entry that applies to pWeek. FillFixPiority is called only on
    /// the kept Emams, so fixPriority is fresh just for those about to be sorted in RunForFixed.
    /// </summary>
    private List<Emam> FilterFixedEmamListByWeek(int pWeek) {
      List<Emam> emamListByWeek = new List<Emam>();
      foreach (Emam emam in this.fixedEmamList) {
        emam.Fill_FilteredEmamMasjedFixList(Month, pWeek);        
        if (emam.filteredEmamMasjedFixList.Count != 0) {
          emam.FillFixPiority();
          emamListByWeek.Add(emam);
        }
      }
      return emamListByWeek;
    }

    /// <summary>
    /// Any mosque ban counts here, whatever its month or week. FilterPreventedEmamListByWeek later
    /// narrows the list to bans that apply to the current week.
    /// </summary>
    private List<Emam> GetEmamListWithPrevented() {
      List<Emam> list = new List<Emam>();
      foreach (Emam emam in this.emamList) {
        if (emam.emamMasjedPreventList.Count > 0) {
          list.Add(emam);
        }        
      }
      return list;
    }

    private List<Emam> GetEmamListWithFixed() {
      List<Emam> list = new List<Emam>();
      foreach (Emam emam in this.emamList) {
        if (emam.emamMasjedFixList.Count > 0) {
          list.Add(emam);
        }
      }
      return list;
    }

    /// <summary>
    /// Bubble sort, descending by the score GetMsajedListForNormalEmam just wrote into each Msajed.
    /// Only strictly smaller neighbours are swapped, so ties keep the shuffled order and the pick
    /// stays random among equally scored mosques. Each pass is O(n), repeated until a pass makes no
    /// swap.
    /// </summary>
    private void SortMsajedListByMohafada_Fea_Value(List<Msajed> list) {
      int i;
      bool swapped = true;
      while (swapped) {
        swapped = false;
        for (i = 0; i < list.Count - 1; i++) {
          if (list[i].Mohafada_Fea_Value < list[i + 1].Mohafada_Fea_Value) {
            Msajed temp = list[i];
            list[i] = list[i + 1];
            list[i + 1] = temp;

            swapped = true;
          }
        }
      }     
    }

    /// <summary>
    /// Ascending bubble sort on emamID for display. The sort is stable, and it runs in place on
    /// distItemList, so any later row-index-based walk sees the new order.
    /// </summary>
    public void SortDistItemListForViewByEmamID() {
      int i;
      bool swapped = true;
      while (swapped) {
        swapped = false;
        for (i = 0; i < this.distItemList.Count - 1; i++) {
          if (this.distItemList[i].emamID > this.distItemList[i + 1].emamID) {
            DistItem temp = this.distItemList[i];
            this.distItemList[i] = this.distItemList[i + 1];
            this.distItemList[i + 1] = temp;

            swapped = true;
          }
        }
      }
    }

    /// <summary>
    /// Orders rows by emamName using string.CompareTo, which is culture-sensitive. Equal names keep
    /// their current relative order.
    /// </summary>
    public void SortDistItemListForViewByEmamName() {
      int i;
      bool swapped = true;
      while (swapped) {
        swapped = false;
        for (i = 0; i < this.distItemList.Count - 1; i++) {
          if (this.distItemList[i].emamName.CompareTo(this.distItemList[i + 1].emamName) > 0) {
            DistItem temp = this.distItemList[i];
            this.distItemList[i] = this.distItemList[i + 1];
            this.distItemList[i + 1] = temp;

            swapped = true;
          }
        }
      }
    }

    /// <summary>
    /// Descending by numOfEmpty as last computed. The value is not recomputed here, so it reflects
    /// the most recent CalcNumOfEmpty call. Run recomputes it for every row before returning.
    /// </summary>
    public void SortDistItemListForViewByEmpty() {
      int i;
      bool swapped = true;
      while (swapped) {
        swapped = false;
        for (i = 0; i < this.distItemList.Count - 1; i++) {
          if (this.distItemList[i].numOfEmpty < this.distItemList[i + 1].numOfEmpty) {
            DistItem temp = this.distItemList[i];
            this.distItemList[i] = this.distItemList[i + 1];
            this.distItemList[i + 1] = temp;

            swapped = true;
          }
        }
      }
    }

    /// <summary>
    /// Puts the rows with the most bans first, counting time bans plus mosque bans. Because
    /// TryDistribute walks from row 0, the most constrained Emams choose while the most mosques are
    /// still free in each week. Ties keep the shuffled order.
    /// </summary>
    private void SortDistItemListBy_EmamPrevent_MasajedPrevent_Count() {
      int i;
      bool swapped = true;
      while (swapped) {
        swapped = false;
        for (i = 0; i < this.distItemList.Count - 1; i++) {
          if (this.distItemList[i].emam.emamPreventList.Count + this.distItemList[i].emam.emamMasjedPreventList.Count
              < this.distItemList[i + 1].emam.emamPreventList.Count + this.distItemList[i + 1].emam.emamMasjedPreventList.Count) {
            DistItem temp = this.distItemList[i];
            this.distItemList[i] = this.distItemList[i + 1];
            this.distItemList[i + 1] = temp;

            swapped = true;
          }
        }
      }
    }

    /// <summary>
    /// Descending by fixPriority. RunForFixed then walks the list from its end, so the lowest value
    /// is placed first.
    /// </summary>
    private void SortFixedEmamListByFixPriority_ReverseOrder() {
      int i;
      bool swapped = true;
      while (swapped) {
        swapped = false;
        for (i = 0; i < this.fixedEmamListByWeek.Count - 1; i++) {
          if (this.fixedEmamListByWeek[i].fixPriority < this.fixedEmamListByWeek[i + 1].fixPriority) {
            Emam temp = this.fixedEmamListByWeek[i];
            this.fixedEmamListByWeek[i] = this.fixedEmamListByWeek[i + 1];
            this.fixedEmamListByWeek[i + 1] = temp;

            swapped = true;
          }
        }
      }
    }

    /// <summary>
    /// Recomputes numOfEmpty for every row first, because earlier weeks' redistribution may have
    /// filled cells since the last count. Then it sorts most-empty first. Example: rows with counts
    /// 1, 3, 2 become 3, 2, 1.
    /// </summary>
    private void SortItemListByNumOfEmpty_Desc(List<DistItem> pList) {
      foreach (DistItem dItem in pList) {
        this.CalcNumOfEmpty(dItem);
      }


      int i;
      bool swapped = true;
      DistItem temp;
      while (swapped) {
        swapped = false;
        for (i = 0; i < pList.Count - 1; i++) {
          if (pList[i].numOfEmpty < pList[i + 1].numOfEmpty) {
            temp = pList[i];
            pList[i] = pList[i + 1];
            pList[i + 1] = temp;

            swapped = true;
          }
        }
      }
    }

    /// <summary>
    /// Same recount as the descending version, then fewest-empty first.
    /// DistributeAvailableMsajedToItemsWithEmpty_V2 walks this list from its end, so it still
    /// serves the most-empty rows first.
    /// </summary>
    private void SortItemListByNumOfEmpty_Asc(List<DistItem> pList) {
      foreach (DistItem dItem in pList) {
        this.CalcNumOfEmpty(dItem);
      }


      int i;
      bool swapped = true;
      DistItem temp;
      while (swapped) {
        swapped = false;
        for (i = 0; i < pList.Count - 1; i++) {
          if (pList[i].numOfEmpty > pList[i + 1].numOfEmpty) {
            temp = pList[i];
            pList[i] = pList[i + 1];
            pList[i + 1] = temp;

            swapped = true;
          }
        }
      }
    }

    /// <summary>
    /// Counts both real gaps (0) and unavailable weeks (the marker) as empty. Week 5 counts only
    /// when WeeksNum is 5. Example with WeeksNum 4: cells 7, 0, marker, 9 give 2. A byte is enough
    /// since the count is at most 5.
    /// </summary>
    private void CalcNumOfEmpty(DistItem pItem) {
      byte count = 0;
      if (pItem.masjedIDInW1 == 0 || pItem.masjedIDInW1 == Msajed.PREVENT_DIST_MSAJED_ID) {
        count++;
      }
      if (pItem.masjedIDInW2 == 0 || pItem.masjedIDInW2 == Msajed.PREVENT_DIST_MSAJED_ID) {
        count++;
      }
      if (pItem.masjedIDInW3 == 0 || pItem.masjedIDInW3 == Msajed.PREVENT_DIST_MSAJED_ID) {
        count++;
      }
      if (pItem.masjedIDInW4 == 0 || pItem.masjedIDInW4 == Msajed.PREVENT_DIST_MSAJED_ID) {
        count++;
      }
      if (this.WeeksNum == 5) {
        if (pItem.masjedIDInW5 == 0 || pItem.masjedIDInW5 == Msajed.PREVENT_DIST_MSAJED_ID) {
          count++;
        }
      }
      pItem.numOfEmpty = count;      
    }

    /// <summary>
    /// Ascending by emamID, used by Run as the final row order before display.
    /// </summary>
    private void SortDistItemListByEmamID() {
      int i;
      bool swapped = true;
      while (swapped) {
        swapped = false;
        for (i = 0; i < this.distItemList.Count - 1; i++) {
          if (this.distItemList[i].emamID > this.distItemList[i + 1].emamID) {
            DistItem temp = this.distItemList[i];
            this.distItemList[i] = this.distItemList[i + 1];
            this.distItemList[i + 1] = temp;

            swapped = true;
          }
        }
      }
    }

    /// <summary>
    /// Resolves each current fix entry to its Msajed, or null when the id is not in msajedDict. It
    /// reads filteredEmamMasjedFixList, so it reflects whichever week was filtered last, and
    /// msajedDict must already exist.
    /// </summary>
    private void LinkFixedEmamWithMasjed() {
      foreach (Emam emam in this.fixedEmamList) {
        foreach (EmamMasjedFix emamMasjedFix in emam.filteredEmamMasjedFixList) {
          emamMasjedFix.msajedRef = this.GetMsajedByID(emamMasjedFix.MasjedID);
        }
      }
    }

    /// <summary>
    /// Fisher-Yates shuffle. Walking n down from Count-1, the element at n trades places with index
    /// k drawn by rnd.Next(n + 1). Lists of 0 or 1 items are left as they are.
    /// </summary>
    private void ShuffleEmamList(List<Emam> pList) {
      CryptoRandom rnd = new CryptoRandom();
      int n = pList.Count;
      while (n > 1) {
        n--;
        int k = rnd.Next(n + 1);
        Emam value = pList[k];
        pList[k] = pList[n];
        pList[n] = value;       
      }
    }

    /// <summary>
    /// Same Fisher-Yates walk over distItemList. TryReDistributeForEmpty calls it before each week
    /// so that different rows get first pick of the leftover mosques.
    /// </summary>
    private void ShuffleDistItemList() {
      Console.WriteLine("Shuffle Rows ....");
      CryptoRandom rnd = new CryptoRandom();
      int n = this.distItemList.Count;
      while (n > 1) {
        n--;
        int k = rnd.Next(n + 1);
        DistItem value = this.distItemList[k];
        this.distItemList[k] = this.distItemList[n];
        this.distItemList[n] = value;
      }
    }

    private void ShuffleMsajedList(List<Msajed> pMsajedList) {
      CryptoRandom rnd = new CryptoRandom();
      int n = pMsajedList.Count;
      while (n > 1) {
        n--;
        int k = rnd.Next(n + 1);
        Msajed value = pMsajedList[k];
        pMsajedList[k] = pMsajedList[n];
        pMsajedList[n] = value;
      }
    }

    /// <summary>
    /// Returns null for an unknown id, because TryGetValue sets the out value to its default on a
    /// miss. Callers such as GetMsajedForFixedEmam rely on that null to skip the entry.
    /// </summary>
    private Msajed GetMsajedByID(int pID) {
      Msajed msajed = null;

      this.msajedDict.TryGetValue(pID, out msajed);
            
      return msajed;
    }

    /// <summary>
    /// Must run before any placement. It fills each Emam's per-week time-ban array that
    /// IsEmamValidByTime indexes, links each Emam to its row through emam.distItem for the row
    /// checks, and builds msajedDict. The rows follow emamList order, which Run has just shuffled.
    /// </summary>
    public void InitDistList() {
      this.distItemList = new List<DistItem>(this.emamList.Count);
      DistItem item;
      foreach (Emam emam in this.emamList) {
        emam.FillEmamPreventList_arr_FromHisList(this.Month, this.WeeksNum);

        item = new DistItem();
        item.emamID = emam.id_e;
        item.emam = emam;
        emam.distItem = item;
        
        this.distItemList.Add(item);
      }            
      this.msajedDict = new Dictionary<int, Msajed>(this.msajedList.Count);
      foreach (Msajed msajed in this.msajedList) {
        this.msajedDict.Add(msajed.id_m, msajed);
      }
    }

    /// <summary>
    /// The steps depend on each other's state and must stay in this order. InitDistList creates the
    /// rows and dictionary the rest uses, and fixed mosques are placed before the recursive walk so
    /// the walk skips those cells. Unavailable weeks are marked after RunForFixed, so a fixed
    /// mosque in a week the Emam cannot work is overwritten with the marker.
    /// </summary>
    public void Run() {
      this.IsStop = false;

      Console.WriteLine("Shuffle Msajed List ......");
      this.ShuffleMsajedList(this.msajedList);
      Console.WriteLine("Shuffle Emam List ......");
      this.ShuffleEmamList(this.emamList);
      Console.WriteLine("Initilize ......");
      this.InitDistList();

      Console.WriteLine("Handle Fixed......");
      this.RunForFixed();
      // Reorders rows before the walk, so TryDistribute's row index follows this sorted order
      // rather than emamList order.
      this.SortDistItemListBy_EmamPrevent_MasajedPrevent_Count();
      
      this.FillDistItemsByPreventEmams();

      this.IsOk = this.TryDistribute(0, 1);
      this.TryReDistributeForEmpty();
      this.HandleUnfairnessBasedOnEmptyCount();
      
      // Recounts every row so numOfEmpty matches the final grid for the display sort by emptiness.
      foreach (DistItem item in this.distItemList) {
        this.CalcNumOfEmpty(item);
      }      

      Console.WriteLine("Please Wait......");
      Console.WriteLine("Sorting By Emam ID......");
      this.SortDistItemListByEmamID();

      Console.WriteLine("Preparing for Display......");
      // Must come last, since it copies ids into Msajed object fields, and earlier steps change
      // ids without touching those fields.
      this.FillDistItemListWithMsajedObjectsFromDict();

      Console.WriteLine("Ready......");
    }

    /// <summary>
    /// Tries row pairs whose empty counts differ by at least two, from the widest gap (5 vs 0) down
    /// to 5 vs 3. Each successful swap moves one mosque from the fuller row to the emptier one, so
    /// a 4 vs 0 pair becomes 3 vs 1. The second identical round catches rows whose counts changed
    /// into a new pairing during the first.
    /// </summary>
    private void HandleUnfairnessBasedOnEmptyCount() {
      Console.WriteLine("Make Distribution Fairy ...");
      foreach (DistItem item in this.distItemList) {
        this.CalcNumOfEmpty(item);
      }

      this.SwapItemsByEmptyCounts(5, 0);
      this.SwapItemsByEmptyCounts(4, 0);
      this.SwapItemsByEmptyCounts(3, 0);
      this.SwapItemsByEmptyCounts(2, 0);

      this.SwapItemsByEmptyCounts(5, 1);
      this.SwapItemsByEmptyCounts(4, 1);
      this.SwapItemsByEmptyCounts(3, 1);

      this.SwapItemsByEmptyCounts(5, 2);
      this.SwapItemsByEmptyCounts(4, 2);
      
      this.SwapItemsByEmptyCounts(5, 3);



      this.SwapItemsByEmptyCounts(5, 0);
      this.SwapItemsByEmptyCounts(4, 0);
      this.SwapItemsByEmptyCounts(3, 0);
      this.SwapItemsByEmptyCounts(2, 0);

      this.SwapItemsByEmptyCounts(5, 1);
      this.SwapItemsByEmptyCounts(4, 1);
      this.SwapItemsByEmptyCounts(3, 1);

      this.SwapItemsByEmptyCounts(5, 2);
      this.SwapItemsByEmptyCounts(4, 2);

      this.SwapItemsByEmptyCounts(5, 3);

      foreach (DistItem item in this.distItemList) {
        this.CalcNumOfEmpty(item);
      }
    }

    /// <summary>
    /// Returns true only when both count groups had at least one row, even if no swap actually fit.
    /// Counts are recomputed after the attempt so the next call groups rows by their new values.
    /// </summary>
    private bool SwapItemsByEmptyCounts(byte pCount1, byte pCount2) {
      List<DistItem> list1 = this.GetItemListWithEmptyCount(pCount1);
      if (list1.Count != 0) {
        List<DistItem> list2 = this.GetItemListWithEmptyCount(pCount2);
        if (list2.Count != 0) {
          this.SwapOneMsajedFromItemLists(list1, list2);

          foreach (DistItem item in this.distItemList) {
            this.CalcNumOfEmpty(item);
          }

          return true;
        }
        return false;
      }
      return false;
    }

    /// <summary>
    /// Pairs each row from the many-empty list with rows from the few-empty list that share the
    /// Emam's mhfdID, mntkID and fea_e. It moves one mosque across in the first week where the
    /// receiving row is a real gap, not the marker, and the donor has a real mosque the receiver
    /// does not already hold. No ban check is needed because GetItemListWithEmptyCount admits only
    /// Emams without mosque bans or fixes.
    /// </summary>
    private void SwapOneMsajedFromItemLists(List<DistItem> itemListTwo, List<DistItem> itemListZero) {
      if (itemListTwo.Count != 0 && itemListZero.Count != 0) {
        int i;
        DistItem item0;
        bool found;
        int week, msajedIDInDistItem1, msajedIDInDistItem0;
        foreach (DistItem item1 in itemListTwo) {
          for (i = itemListZero.Count - 1; i >= 0; i--) {
            item0 = itemListZero[i];
              if (item1.emam.mhfdID == item0.emam.mhfdID && item1.emam.mntkID == item0.emam.mntkID && item1.emam.fea_e == item0.emam.fea_e){
                found = false;
                for (week = 1; week <= this.WeeksNum; week++) {
                  msajedIDInDistItem1 = item1.GetMsajedIDByWeek(week);
                  if (msajedIDInDistItem1 <= 0 && msajedIDInDistItem1 != Msajed.PREVENT_DIST_MSAJED_ID) {
                    msajedIDInDistItem0 = item0.GetMsajedIDByWeek(week);
                    if (msajedIDInDistItem0 != 0 && msajedIDInDistItem0 != Msajed.PREVENT_DIST_MSAJED_ID && item1.IsContainMsajedID(msajedIDInDistItem0) == false) {
                      item1.SetMsajedValueByWeek(msajedIDInDistItem0, week);
                      // The donor takes the receiver's gap value, normally 0, so the donor's empty
                      // count rises by one as the receiver's falls by one.
                      item0.SetMsajedValueByWeek(msajedIDInDistItem1, week);
                      // Removing the donor means each few-empty row gives up at most one mosque
                      // per call. The break below limits each receiver to one mosque per call.
                      itemListZero.RemoveAt(i);
                      found = true;
                      break;
                    }
                  }
                }
                if (found == true) {
                  break;
                }
              }
          }
        }
      }
    }

    /// <summary>
    /// Uses numOfEmpty as stored, so counts must be fresh before calling. Rows whose Emam has
    /// mosque bans or fixed mosques are left out, which keeps their cells untouched by the fairness
    /// swaps.
    /// </summary>
    private List<DistItem> GetItemListWithEmptyCount(byte pCount) {
      List<DistItem> list = new List<DistItem>();
      foreach (DistItem item in this.distItemList) {
        if (item.numOfEmpty == pCount &&
            item.emam.emamMasjedPreventList.Count == 0 &&
            item.emam.emamMasjedFixList.Count == 0) {
          list.Add(item);
        }
      }

      return list;
    }

    /// <summary>
    /// Writes the marker into every week the Emam is unavailable by time. TryDistribute then sees a
    /// nonzero cell and skips it, and the redistribution passes treat it as neither empty nor a
    /// used mosque.
    /// </summary>
    private void FillDistItemsByPreventEmams() {
      foreach (DistItem item in this.distItemList) {
        for (int week = 1; week <= this.WeeksNum; week++) {
          if (this.IsEmamValidByTime(item.emam, week) == false) {
            this.PutMsajedIDInDistItem_Week(item, week, Msajed.PREVENT_DIST_MSAJED_ID);
          }
        }
      }
    }

    /// <summary>
    /// Each week is handled separately, with the rows reshuffled before each one. This changes
    /// which empty rows come first in DistributeAvailableMsajedToItemsWithEmpty, where rows with
    /// equal empty counts keep the shuffled order. Week 5 is processed only in five-week months.
    /// </summary>
    private void TryReDistributeForEmpty() {
      this.ShuffleDistItemList();
      this.TryReDistributeForEmpty_W1();
      this.ShuffleDistItemList();
      this.TryReDistributeForEmpty_W2();
      this.ShuffleDistItemList();
      this.TryReDistributeForEmpty_W3();
      this.ShuffleDistItemList();
      this.TryReDistributeForEmpty_W4();
      if (this.WeeksNum == 5) {
        this.ShuffleDistItemList();
        this.TryReDistributeForEmpty_W5();
      }
    }

    /// <summary>
    /// Splits the week-1 column into rows still at 0 and the ids already placed, leaving out marker
    /// cells. The used ids decide which mosques are still free this week. Weeks 2 to 5 below repeat
    /// this for their own column.
    /// </summary>
    private void TryReDistributeForEmpty_W1() {
      Console.WriteLine("Trying to Recover Empty cells In Week 1 ...");
      List<DistItem> itemListWithEmpty = new List<DistItem>();
      List<int> msajedIDListInW1 = new List<int>(this.distItemList.Count);
      foreach (DistItem item in this.distItemList) {
        if (item.masjedIDInW1 == 0) {
          itemListWithEmpty.Add(item);
        }
        else if(item.masjedIDInW1 != Msajed.PREVENT_DIST_MSAJED_ID) {
          msajedIDListInW1.Add(item.masjedIDInW1);
        }
      }

      // Nothing is empty this week, so the free-mosque list is not built.
      if (itemListWithEmpty.Count == 0) {
        return;
      }

      List<Msajed> availMsajedList = this.GetAvailMsajedList(msajedIDListInW1);

      this.DistributeAvailableMsajedToItemsWithEmpty(availMsajedList, itemListWithEmpty, 1);
    }

    private void TryReDistributeForEmpty_W2() {
      Console.WriteLine("Trying to Recover Empty cells In Week 2 ...");
      List<DistItem> itemListWithEmpty = new List<DistItem>();
      List<int> msajedIDListInW2 = new List<int>(this.distItemList.Count);
      foreach (DistItem item in this.distItemList) {
        if (item.masjedIDInW2 == 0) {
          itemListWithEmpty.Add(item);
        }
        else if(item.masjedIDInW2 != Msajed.PREVENT_DIST_MSAJED_ID) {
          msajedIDListInW2.Add(item.masjedIDInW2);
        }
      }

      if (itemListWithEmpty.Count == 0) {
        return;
      }

      List<Msajed> availMsajedList = this.GetAvailMsajedList(msajedIDListInW2);

      this.DistributeAvailableMsajedToItemsWithEmpty(availMsajedList, itemListWithEmpty, 2);
    }

    private void TryReDistributeForEmpty_W3() {
      Console.WriteLine("Trying to Recover Empty cells In Week 3 ...");
      List<DistItem> itemListWithEmpty = new List<DistItem>();
      List<int> msajedIDListInW3 = new List<int>(this.distItemList.Count);
      foreach (DistItem item in this.distItemList) {
        if (item.masjedIDInW3 == 0) {
          itemListWithEmpty.Add(item);
        }
        else if(item.masjedIDInW3 != Msajed.PREVENT_DIST_MSAJED_ID) {
          msajedIDListInW3.Add(item.masjedIDInW3);
        }
      }

      if (itemListWithEmpty.Count == 0) {
        return;
      }

      List<Msajed> availMsajedList = this.GetAvailMsajedList(msajedIDListInW3);

      this.DistributeAvailableMsajedToItemsWithEmpty(availMsajedList, itemListWithEmpty, 3);
    }

    private void TryReDistributeForEmpty_W4() {
      Console.WriteLine("Trying to Recover Empty cells In Week 4 ...");
      List<DistItem> itemListWithEmpty = new List<DistItem>();
      List<int> msajedIDListInW4 = new List<int>(this.distItemList.Count);
      foreach (DistItem item in this.distItemList) {
        if (item.masjedIDInW4 == 0) {
          itemListWithEmpty.Add(item);
        }
        else if(item.masjedIDInW4 != Msajed.PREVENT_DIST_MSAJED_ID) {
          msajedIDListInW4.Add(item.masjedIDInW4);
        }
      }

      if (itemListWithEmpty.Count == 0) {
        return;
      }

      List<Msajed> availMsajedList = this.GetAvailMsajedList(msajedIDListInW4);

      this.DistributeAvailableMsajedToItemsWithEmpty(availMsajedList, itemListWithEmpty, 4);
    }

    private void TryReDistributeForEmpty_W5() {
      Console.WriteLine("Trying to Recover Empty cells In Week 5 ...");
      List<DistItem> itemListWithEmpty = new List<DistItem>();
      List<int> msajedIDListInW5 = new List<int>(this.distItemList.Count);
      foreach (DistItem item in this.distItemList) {
        if (item.masjedIDInW5 == 0) {
          itemListWithEmpty.Add(item);
        }
        else if(item.masjedIDInW5 != Msajed.PREVENT_DIST_MSAJED_ID) {
          msajedIDListInW5.Add(item.masjedIDInW5);
        }
      }

      if (itemListWithEmpty.Count == 0) {
        return;
      }

      List<Msajed> availMsajedList = this.GetAvailMsajedList(msajedIDListInW5);

      this.DistributeAvailableMsajedToItemsWithEmpty(availMsajedList, itemListWithEmpty, 5);
    }

    /// <summary>
    /// Picks the strategy by supply. When free mosques are fewer than empty rows, V2 goes mosque by
    /// mosque so each scarce mosque is used if any row can take it, allowing a repeat in a row as a
    /// last resort. Otherwise V1 goes row by row and never repeats.
    /// </summary>
    private void DistributeAvailableMsajedToItemsWithEmpty(List<Msajed> availMsajedList, List<DistItem> itemListWithEmpty, int pWeek) {
      if (availMsajedList.Count < itemListWithEmpty.Count) {
        this.DistributeAvailableMsajedToItemsWithEmpty_V2(availMsajedList, itemListWithEmpty, pWeek);
      }
      else {
        this.DistributeAvailableMsajedToItemsWithEmpty_V1(availMsajedList, itemListWithEmpty, pWeek);
      }
    }

    /// <summary>
    /// Serves the rows with the most empty cells first. Each row takes the first mosque, scanning
    /// from the end of availMsajedList, that is not already in its row and not banned this week.
    /// The taken mosque is removed, so no mosque is used twice in the week without a column check.
    /// </summary>
    private void DistributeAvailableMsajedToItemsWithEmpty_V1(List<Msajed> availMsajedList, List<DistItem> itemListWithEmpty, int pWeek) {
      this.SortItemListByNumOfEmpty_Desc(itemListWithEmpty);
      Emam emam;
      foreach (DistItem item in itemListWithEmpty) {
        emam = item.emam;
        for (int i = availMsajedList.Count - 1; i >= 0; i--) {
          Msajed msajed = availMsajedList[i];
          if (this.CanPutEmamInMsajed_Horizontally_EmamMsajedPrevent(emam, msajed, pWeek) == true) {
            this.PutMsajedIDInDistItem_Week(item, pWeek, msajed.id_m);
            availMsajedList.RemoveAt(i);
            break;
          }
        }
      }
    }

    /// <summary>
    /// Takes each free mosque in turn and looks for a row that can hold it with no repeat, starting
    /// from the most-empty end of the ascending list. A filled row is removed so it gets only one
    /// mosque this week. Mosques that fit no row stay unused.
    /// </summary>
    private void DistributeAvailableMsajedToItemsWithEmpty_V2(List<Msajed> availMsajedList, List<DistItem> itemListWithEmpty, int pWeek) {
      this.SortItemListByNumOfEmpty_Asc(itemListWithEmpty);
      bool distributed;
      for (int i = 0; i < availMsajedList.Count; i++) {
        Msajed msajed = availMsajedList[i];
        distributed = false;
        for (int j = itemListWithEmpty.Count - 1; j >= 0; j--) {
          DistItem item = itemListWithEmpty[j];
          Emam emam = item.emam;
          if (this.CanPutEmamInMsajed_Horizontally_EmamMsajedPrevent(emam, msajed, pWeek) == true) {
            this.PutMsajedIDInDistItem_Week(item, pWeek, msajed.id_m);
            itemListWithEmpty.RemoveAt(j);
            distributed = true;
            break;
          }
        }
        // Fallback for a mosque no row could take cleanly. It goes to a row that already holds it
        // in another week, provided the Emam has no ban for it this week, and hasRepeat records
        // that the row now repeats a mosque.
        if (distributed == false) {
          for (int j = itemListWithEmpty.Count - 1; j >= 0; j--) {
            DistItem item = itemListWithEmpty[j];
            Emam emam = item.emam;
            if (this.IsMsajedExistsInRow(emam, msajed) == true) {
              if (this.IsEmamPreventedFromMsajedInWeek(emam, msajed, pWeek) == false) {
                this.PutMsajedIDInDistItem_Week(item, pWeek, msajed.id_m);
                itemListWithEmpty.RemoveAt(j);
                item.hasRepeat = true;
                break;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns msajedList minus the ids already used this week. Each used id cancels one matching
    /// entry, and the scan runs from the end. Example: ids 3, 5, 8 with used list 5 give 3, 8. Once
    /// every used id is matched, the scan stops and leaves the lower entries as they are.
    /// </summary>
    private List<Msajed> GetAvailMsajedList(List<int> pDistributedMsajedIDList) {
      List<Msajed> list = new List<Msajed>(this.msajedList);
      List<int> idList = new List<int>(pDistributedMsajedIDList);
      for (int i = list.Count - 1; i >= 0; i--) {
        if (idList.Count == 0) {
          break;
        }

        Msajed msajed = list[i];
        // A mosque whose own id equals the marker value is dropped while the scan is running, so
        // it is never handed out as a real mosque.
        if (msajed.id_m == Msajed.PREVENT_DIST_MSAJED_ID) {
          list.RemoveAt(i);
        }
        else {
          bool found = false;
          int msajedID;
          for (int j = idList.Count - 1; j >= 0; j--) {
            msajedID = idList[j];
            if (msajedID == msajed.id_m) {
              idList.RemoveAt(j);
              found = true;
              break;
            }
          }
          if (found == true) {
            list.RemoveAt(i);
          }
        }        
      }

      return list;
    }

    /// <summary>
    /// Each pass visits every row with more than one 0 cell and tries to fill its last empty week
    /// from another row. Passes repeat while any such row was found, and pCallNumm limits them, so
    /// a first call with 1 runs at most WeeksNum passes. The flag is set even when no partner row
    /// was found for the swap.
    /// </summary>
    private void HandleSpacesInSingleDistItems(int pCallNumm) {
      Console.WriteLine("Handling Spaces Stage: " + pCallNumm);
      if (pCallNumm > this.WeeksNum) {
        return;
      }

      bool swapped = false;
      for (int i = 0; i < this.distItemList.Count; i++) {
        DistItem item = this.distItemList[i];
        byte spacePos = 0;
        byte spaceNum = 0;
        this.GetSpacePosFromDistItem(item, out spaceNum, out spacePos);
        if (spaceNum > 1) {

          this.RemoveSpaceFromItem(item, spacePos);

          swapped = true;
        }
      }

      if (swapped == true) {
        this.HandleSpacesInSingleDistItems(pCallNumm + 1);
      }
    }

    /// <summary>
    /// Finds the first other row with no 0 cell whose mosque in week pSpacePos is not already in
    /// pItem's row. Its Emam must have no bans or fixes, and its per-week fields for that week must
    /// equal pItem's. The week's cells are then swapped, so pItem gains a mosque and the partner
    /// gets pItem's 0. At most one swap is made per call.
    /// </summary>
    private void RemoveSpaceFromItem(DistItem pItem, byte pSpacePos) {
      for (int i = 0; i < this.distItemList.Count; i++) {
        if (object.ReferenceEquals(this.distItemList[i], pItem) == false) {
          DistItem item = this.distItemList[i];
          byte spacePos = 0;
          byte spaceNum = 0;
          this.GetSpacePosFromDistItem(item, out spaceNum, out spacePos);
          
          if (spaceNum == 0) {
              int valueToBeSwaped = this.GetValueToBeSwapedFromDistItem(item, pSpacePos);
              if (valueToBeSwaped != pItem.masjedIDInW1 &&
                  valueToBeSwaped != pItem.masjedIDInW2 &&
                  valueToBeSwaped != pItem.masjedIDInW3 &&
                  valueToBeSwaped != pItem.masjedIDInW4 &&
                  valueToBeSwaped != pItem.masjedIDInW5) {
                if (pSpacePos == 1) {
                  //-------------------------- Week 1 -----------------------
                  if (item.emam.emamPreventList.Count == 0 && item.emam.emamMasjedPreventList.Count == 0 && item.emam.emamMasjedFixList.Count == 0 &&
                      item.m1Mohafada == pItem.m1Mohafada && item.m1Mnateka == pItem.m1Mnateka && item.m1Fea == pItem.m1Fea) {
                    int temp = pItem.masjedIDInW1;
                    pItem.masjedIDInW1 = item.masjedIDInW1;
                    item.masjedIDInW1 = temp;
                    return;
                  }

                }
                else if (pSpacePos == 2) {
                  //--------------------------- Week2 ---------------------
                  if (item.emam.emamPreventList.Count == 0 && item.emam.emamMasjedPreventList.Count == 0 && item.emam.emamMasjedFixList.Count == 0 &&
                      item.m2Mohafada == pItem.m2Mohafada && item.m2Mnateka == pItem.m2Mnateka && item.m2Fea == pItem.m2Fea) {
                    int temp = pItem.masjedIDInW2;
                    pItem.masjedIDInW2 = item.masjedIDInW2;
                    item.masjedIDInW2 = temp;
                    return;
                  }

                }
                else if (pSpacePos == 3) {
                  // ----------------------------- week 3 --------------------------
                  if (item.emam.emamPreventList.Count == 0 && item.emam.emamMasjedPreventList.Count == 0 && item.emam.emamMasjedFixList.Count == 0 &&
                      item.m3Mohafada == pItem.m3Mohafada && item.m3Mnateka == pItem.m3Mnateka && item.m3Fea == pItem.m3Fea) {
                    int temp = pItem.masjedIDInW3;
                    pItem.masjedIDInW3 = item.masjedIDInW3;
                    item.masjedIDInW3 = temp;
                    return;
                  }

                }
                else if (pSpacePos == 4) {
                  // ----------------------------- week 4 --------------------------
                  if (item.emam.emamPreventList.Count == 0 && item.emam.emamMasjedPreventList.Count == 0 && item.emam.emamMasjedFixList.Count == 0 &&
                      item.m4Mohafada == pItem.m4Mohafada && item.m4Mnateka == pItem.m4Mnateka && item.m4Fea == pItem.m4Fea) {
                    int temp = pItem.masjedIDInW4;
                    pItem.masjedIDInW4 = item.masjedIDInW4;
                    item.masjedIDInW4 = temp;
                    return;
                  }

                }
                else if (pSpacePos == 5) {
                  // ----------------------------- week 5 --------------------------
                  if (item.emam.emamPreventList.Count == 0 && item.emam.emamMasjedPreventList.Count == 0 && item.emam.emamMasjedFixList.Count == 0 &&
                      item.m5Mohafada == pItem.m5Mohafada && item.m5Mnateka == pItem.m5Mnateka && item.m5Fea == pItem.m5Fea) {
                    int temp = pItem.masjedIDInW5;
                    pItem.masjedIDInW5 = item.masjedIDInW5;
                    item.masjedIDInW5 = temp;
                    return;
                  }

                }
              }
          }
        }
      }
    }

    /// <summary>
    /// Maps a week position to that week's cell. Position 0, which GetSpacePosFromDistItem reports
    /// when a row has no 0 cell, throws like any value outside 1 to 5.
    /// </summary>
    private int GetValueToBeSwapedFromDistItem(DistItem pItem, byte pSpacePos) {
      if (pSpacePos == 1) {
        return pItem.masjedIDInW1;
      }
      else if (pSpacePos == 2) {
        return pItem.masjedIDInW2;
      }
      else if (pSpacePos == 3) {
        return pItem.masjedIDInW3;
      }
      else if (pSpacePos == 4) {
        return pItem.masjedIDInW4;
      }
      else if (pSpacePos == 5) {
        return pItem.masjedIDInW5;
      }
      else {
        throw new Exception("Invalid Value For SpacePos:" + pSpacePos);
      }
    }

    /// <summary>
    /// Always returns five values, one per week field, whatever WeeksNum is.
    /// </summary>
    private List<int> GetValuesFromDistItem(DistItem pItem) {
      List<int> list = new List<int>(5);
      list.Add(pItem.masjedIDInW1);
      list.Add(pItem.masjedIDInW2);
      list.Add(pItem.masjedIDInW3);
      list.Add(pItem.masjedIDInW4);
      list.Add(pItem.masjedIDInW5);

      return list;
    }

    /// <summary>
    /// Counts 0 cells across all five weeks, and reports the latest one as the position. Marker
    /// cells do not count. Example: 0 in weeks 2 and 4 gives a count of 2 and a position of 4.
    /// </summary>
    private void GetSpacePosFromDistItem(DistItem pItem, out byte pSpaceNum, out byte pSpacePos) {
      byte spaceNum = 0;
      byte spacePos = 0;
      if (pItem.masjedIDInW1 == 0) {
        spaceNum ++;
        spacePos = 1;
      }
      if (pItem.masjedIDInW2 == 0) {
        spaceNum ++;
        spacePos = 2;
      }
      if (pItem.masjedIDInW3 == 0) {
        spaceNum ++;
        spacePos = 3;
      }
      if (pItem.masjedIDInW4 == 0) {
        spaceNum++;
        spacePos = 4;
      }
      if (pItem.masjedIDInW5 == 0) {
        spaceNum++;
        spacePos = 5;
      }

      pSpaceNum = spaceNum;
      pSpacePos = spacePos;
    }

    /// <summary>
    /// Resolves each cell's id to its Msajed object. Ids absent from msajedDict, such as 0 or the
    /// marker unless a mosque uses that id, leave the field null because TryGetValue writes the
    /// default on a miss.
    /// </summary>
    private void FillDistItemListWithMsajedObjectsFromDict() {
      if (this.WeeksNum == 4) {
        foreach (DistItem item in this.distItemList) {
          this.msajedDict.TryGetValue(item.masjedIDInW1, out item.msajed1);
          this.msajedDict.TryGetValue(item.masjedIDInW2, out item.msajed2);
          this.msajedDict.TryGetValue(item.masjedIDInW3, out item.msajed3);
          this.msajedDict.TryGetValue(item.masjedIDInW4, out item.msajed4);
        }
      }
      else if (this.WeeksNum == 5) { 
        foreach (DistItem item in this.distItemList) {
          this.msajedDict.TryGetValue(item.masjedIDInW1, out item.msajed1);
          this.msajedDict.TryGetValue(item.masjedIDInW2, out item.msajed2);
          this.msajedDict.TryGetValue(item.masjedIDInW3, out item.msajed3);
          this.msajedDict.TryGetValue(item.masjedIDInW4, out item.msajed4);
          this.msajedDict.TryGetValue(item.masjedIDInW5, out item.msajed5);
        }
      }
      else {
        throw new Exception("WeeksNum Value : " + this.WeeksNum + " Is Not Valid.");
      }
    }

    /// <summary>
    /// Recursive walk over the grid, going through every week of a row before moving to the next
    /// row. Each call handles one cell, either choosing a mosque or leaving it, and then calls
    /// itself for the next cell, so recursion depth grows with rows times weeks. Needs at least one
    /// row, since row 0 is indexed directly. When a deeper call returns false, the chosen mosque is
    /// removed and the next candidate is tried.
    /// </summary>
    public bool TryDistribute(int rowIndex, int week) {
      if (this.IsStop == true) {
        return true;
      }

      DistItem distItem = this.distItemList[rowIndex];
      Emam emam = distItem.emam;
      
      Console.WriteLine(rowIndex + " Week: " + week);
      int msajedID = this.GetMsajedIDFromDistItem_Week(distItem, week);
      // Only an empty cell is worked on. Cells filled earlier by RunForFixed or
      // FillDistItemsByPreventEmams take the else branch and are passed over unchanged.
      if (msajedID == 0 && msajedID != Msajed.PREVENT_DIST_MSAJED_ID) {
        if (this.IsEmamValidByTime(emam, week) == false) {
          this.PutMsajedIDInDistItem_Week(distItem, week, Msajed.PREVENT_DIST_MSAJED_ID);
          // True while this is not the last cell, meaning not both the last row and the last week.
          // GetNextValue gives no next position for the last cell, so this guard keeps the walk
          // from restarting at row 0 week 0.
          if (rowIndex < this.distItemList.Count - 1 || (rowIndex == this.distItemList.Count - 1 && week < this.WeeksNum)) {
            int nexRowIndex = 0;
            int nextWeek = 0;
            this.GetNextValue(rowIndex, week, ref nexRowIndex, ref nextWeek);
            return this.TryDistribute(nexRowIndex, nextWeek);
          }
          return true;
        }
        // Candidates exclude mosques already in this row and mosques banned this week. They are
        // not yet filtered by column, so the loop below checks each one against the other rows.
        List<Msajed> msajedList = this.GetMsajedListForNormalEmam(emam, week);
        if (msajedList.Count == 0) {
          this.PutMsajedIDInDistItem_Week(distItem, week, 0);
          if (rowIndex < this.distItemList.Count - 1 || (rowIndex == this.distItemList.Count - 1 && week < this.WeeksNum)) {
            int nexRowIndex = 0;
            int nextWeek = 0;
            this.GetNextValue(rowIndex, week, ref nexRowIndex, ref nextWeek);
            return this.TryDistribute(nexRowIndex, nextWeek);
          }
          return true;
        }

        // Takes the first candidate not yet used by another row this week. With restrictions on,
        // this is the best-scored free mosque.
        foreach (Msajed msajed in msajedList) {          
          if (this.IsMsajedValidInWeek_Vertically(msajed.id_m, week) == true) {            
            this.PutMsajedIDInDistItem_Week(distItem, week, msajed.id_m);
            if (rowIndex < this.distItemList.Count - 1 || (rowIndex == this.distItemList.Count - 1 && week < this.WeeksNum)) {
              int nexRowIndex = 0;
              int nextWeek = 0;
              this.GetNextValue(rowIndex, week, ref nexRowIndex, ref nextWeek);
              if (this.TryDistribute(nexRowIndex, nextWeek)) {
                return true;
              }
              this.RemoveMsajedIDFromDistItem_Week(distItem, week, msajed.id_m);
            }
            else {
              return true;
            }
          }          
        }
        // Reached when every candidate was already taken this week. The cell stays 0, as when
        // there is no candidate, and the walk moves on.
        if (rowIndex < this.distItemList.Count - 1 || (rowIndex == this.distItemList.Count - 1 && week < this.WeeksNum)) {
          int nexRowIndex = 0;
          int nextWeek = 0;
          this.GetNextValue(rowIndex, week, ref nexRowIndex, ref nextWeek);
          return this.TryDistribute(nexRowIndex, nextWeek);
        }
        return true;
      }
      else {
        if (rowIndex < this.distItemList.Count - 1 || (rowIndex == this.distItemList.Count - 1 && week < this.WeeksNum)) {
          int nexRowIndex = 0;
          int nextWeek = 0;
          this.GetNextValue(rowIndex, week, ref nexRowIndex, ref nextWeek);
          return this.TryDistribute(nexRowIndex, nextWeek);
        }
        return true;
      }
    }

    /// <summary>
    /// Scans every row's cell for the week, so each check costs one pass over distItemList. Week
    /// values outside 1 to 5 throw.
    /// </summary>
    private bool IsMsajedValidInWeek_Vertically(int pMsajedID, int pWeek) {
      if (pWeek == 1) {
        foreach (DistItem item in this.distItemList) {
          if (item.masjedIDInW1 == pMsajedID) {
            return false;
          }
        }
        return true;
      }
      else if (pWeek == 2) {
        foreach (DistItem item in this.distItemList) {
          if (item.masjedIDInW2 == pMsajedID) {
            return false;
          }
        }
        return true;
      }
      else if (pWeek == 3) {
        foreach (DistItem item in this.distItemList) {
          if (item.masjedIDInW3 == pMsajedID) {
            return false;
          }
        }
        return true;
      }
      else if (pWeek == 4) {
        foreach (DistItem item in this.distItemList) {
          if (item.masjedIDInW4 == pMsajedID) {
            return false;
          }
        }
        return true;
      }
      else if (pWeek == 5) {
        foreach (DistItem item in this.distItemList) {
          if (item.masjedIDInW5 == pMsajedID) {
            return false;
          }
        }
        return true;
      }
      else {
        throw new Exception("week Value : " + pWeek + " Is Not Valid.");
      }
    }

    /// <summary>
    /// Clears the cell only if it still holds pMsajedID. Otherwise the chain falls through to the
    /// throw, so callers must undo exactly the value they just placed.
    /// </summary>
    private void RemoveMsajedIDFromDistItem_Week(DistItem pDistItem, int pWeek, int pMsajedID) {
      if (pWeek == 1 && pDistItem.masjedIDInW1 == pMsajedID) {
        pDistItem.masjedIDInW1 = 0;
      }
      else if (pWeek == 2 && pDistItem.masjedIDInW2 == pMsajedID) {
        pDistItem.masjedIDInW2 = 0;
      }
      else if (pWeek == 3 && pDistItem.masjedIDInW3 == pMsajedID) {
        pDistItem.masjedIDInW3 = 0;
      }
      else if (pWeek == 4 && pDistItem.masjedIDInW4 == pMsajedID) {
        pDistItem.masjedIDInW4 = 0;
      }
      else if (pWeek == 5 && pDistItem.masjedIDInW5 == pMsajedID) {
        pDistItem.masjedIDInW5 = 0;
      }
      else {
        throw new Exception("week Value " + pWeek + " Is not Valid.");
      }
    }

    /// <summary>
    /// Example with WeeksNum 4: row 2 week 3 gives row 2 week 4, and row 2 week 4 gives row 3 week
    /// 1. On the last row's last week neither ref is written, so callers check for that position
    /// first.
    /// </summary>
    public void GetNextValue(int rowIndex, int week, ref int pNexRowIndex, ref int pNextWeek) {
      if (week < this.WeeksNum) {
        pNextWeek = week + 1;
        pNexRowIndex = rowIndex;
        return;
      }
      if (rowIndex < this.distItemList.Count - 1) {
        pNextWeek = 1;
        pNexRowIndex = rowIndex + 1;
      }
    }

    /// <summary>
    /// Overwrites whatever the cell held, whether a mosque, 0 or the marker. Week values outside 1
    /// to 5 throw.
    /// </summary>
    private void PutMsajedIDInDistItem_Week(DistItem pDistItem, int pWeek, int pMsajedID) {
      if (pWeek == 1) {
        pDistItem.masjedIDInW1 = pMsajedID;
      }
      else if (pWeek == 2) {
        pDistItem.masjedIDInW2 = pMsajedID;
      }
      else if (pWeek == 3) {
        pDistItem.masjedIDInW3 = pMsajedID;
      }
      else if (pWeek == 4) {
        pDistItem.masjedIDInW4 = pMsajedID;
      }
      else if (pWeek == 5) {
        pDistItem.masjedIDInW5 = pMsajedID;
      }
      else {
        throw new Exception("week Value " + pWeek + " Is not Valid.");
      }
    }

    /// <summary>
    /// Walks the current week's fix entries in order and returns the first one present in
    /// msajedDict, or null when none is.
    /// </summary>
    private Msajed GetMsajedForFixedEmam(Emam em) {      
      foreach (EmamMasjedFix fix in em.filteredEmamMasjedFixList) {
        Msajed msajed = this.GetMsajedByID(fix.MasjedID);

        if (msajed != null) {
          return msajed;
        }
      }
      return null;
    }

    /// <summary>
    /// Keeps each mosque from msajedList that the Emam can take this week. When a restriction is
    /// on, it also stores a score on the Msajed object itself. That score is overwritten by the
    /// next call for another Emam, so it is valid only for the list returned here.
    /// </summary>
    private List<Msajed> GetMsajedListForNormalEmam(Emam pEmam, int pWeek) {
      List<Msajed> list = new List<Msajed>();

      foreach (Msajed msajed in this.msajedList) {        
        if (this.CanPutEmamInMsajed_Horizontally_EmamMsajedPrevent(pEmam, msajed, pWeek) == true) {
          if (this.IsRestrictMohafadat == true || this.IsRestrictFea == true) {
            msajed.Mohafada_Fea_Value = this.GetMohafada_Fea_Value_For_Msajed(msajed, pEmam);
            list.Add(msajed);
          }
          else {
            list.Add(msajed);
          }
        }
     }

      if (this.IsRestrictMohafadat == true || this.IsRestrictFea == true) {
        this.SortMsajedListByMohafada_Fea_Value(list);
      }
      return list;
    }

    /// <summary>
    /// Uses the time bans that InitDistList filed under this week's slot. The Emam is unavailable
    /// if a ban for this Month covers the whole month or flags this exact week. Bans for other
    /// months are ignored.
    /// </summary>
    private bool IsEmamValidByTime(Emam pEmam, int pWeek) {
      foreach (EmamPrevent prevent in pEmam.emamPreventList_arr[pWeek-1]) {
        if (prevent.MonthID == this.Month) {
          if (prevent.IsAllMonth == true || (prevent.Week1 == true && pWeek == 1)
              || (prevent.Week2 == true && pWeek == 2)
              || (prevent.Week3 == true && pWeek == 3)
              || (prevent.Week4 == true && pWeek == 4)
              || (prevent.Week5 == true && pWeek == 5)) {
            return false;
          }          
        }
      }

      return true;
    }

    /// <summary>
    /// Score for ranking candidates: same mhfdID adds 10, same mntkID adds 20, an equal fea adds 10
    /// and a lower mosque fea adds 5. Example with both restrictions: same mhfdID and mntkID, with
    /// the mosque's fea below the Emam's, gives 10 + 20 + 5 = 35. The maximum is 40, which fits in
    /// a byte.
    /// </summary>
    private byte GetMohafada_Fea_Value_For_Msajed(Msajed pMsajed, Emam pEmam) {
      byte value = 0;

      if (this.IsRestrictMohafadat == true) {
        if (pMsajed.mhfdID == pEmam.mhfdID) {
          value += 10;
        }        
        if (pMsajed.mntkID == pEmam.mntkID) {
          value += 20;
        }
      }
      if (this.IsRestrictFea == true) {
        if (pMsajed.fea_m == pEmam.fea_e) {
          value += 10;
        }
        else if (pMsajed.fea_m < pEmam.fea_e) {
          value += 5;
        }
      }

      return value;
    }

    /// <summary>
    /// Removes from the list mosques that already sit in the row's weeks 1 to 4, scanning from the
    /// end. Week 5 is not compared, and the scan stops after four removals.
    /// </summary>
    private void FilterMsajedListBasedOnPrevWeeks(List<Msajed> pMsajedList, DistItem item) {
      byte count = 0;
      int i;
      for (i = pMsajedList.Count - 1; i >= 0; i--) {
        Msajed msajed = pMsajedList[i];
        if (msajed.id_m == item.masjedIDInW1 || msajed.id_m == item.masjedIDInW2 || msajed.id_m == item.masjedIDInW3 || msajed.id_m == item.masjedIDInW4) {
          pMsajedList.RemoveAt(i);
          
          count++;
          if (count == 4) {
            break;
          }
        }
      }
    }

    /// <summary>
    /// Row rule for placing a mosque: it must not already be in any of the Emam's week cells, and
    /// it must not be banned for this Emam in pWeek.
    /// </summary>
    private bool CanPutEmamInMsajed_Horizontally_EmamMsajedPrevent(Emam pEmam, Msajed pMsajed, int pWeek) {

      if (this.IsMsajedExistsInRow(pEmam, pMsajed) == true) {
        return false;
      }
      if (this.IsEmamPreventedFromMsajedInWeek(pEmam, pMsajed, pWeek) == true) {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Reads the row through emam.distItem, so InitDistList must have linked it. All five cells are
    /// compared, whatever WeeksNum is.
    /// </summary>
    private bool IsMsajedExistsInRow(Emam pEmam, Msajed pMsajed) {
      if (pEmam.distItem.masjedIDInW1 == pMsajed.id_m || pEmam.distItem.masjedIDInW2 == pMsajed.id_m || pEmam.distItem.masjedIDInW3 == pMsajed.id_m || pEmam.distItem.masjedIDInW4 == pMsajed.id_m || pEmam.distItem.masjedIDInW5 == pMsajed.id_m) {
        return true;
      }
      return false;
    }

    /// <summary>
    /// A ban applies when it is IsAllYear, whatever its month, or when its month is this Month and
    /// it is either IsAllMonth or flags pWeek. Example: a ban for this month flagging Week2 blocks
    /// week 2 only. A null ban list means no bans.
    /// </summary>
    private bool IsEmamPreventedFromMsajedInWeek(Emam pEmam, Msajed pMsajed, int pWeek) {
      if (pEmam.emamMasjedPreventList != null) {
        foreach (EmamMasjedPrevent preventMasjed in pEmam.emamMasjedPreventList) {
          if (preventMasjed.MasjedID == pMsajed.id_m) {
            if (preventMasjed.IsAllYear == true || (preventMasjed.IsAllMonth == true && preventMasjed.MonthID == this.Month) || (preventMasjed.MonthID == this.Month && preventMasjed.Week1 == true && pWeek == 1)
              || (preventMasjed.MonthID == this.Month && preventMasjed.Week2 == true && pWeek == 2)
              || (preventMasjed.MonthID == this.Month && preventMasjed.Week3 == true && pWeek == 3)
              || (preventMasjed.MonthID == this.Month && preventMasjed.Week4 == true && pWeek == 4)
              || (preventMasjed.MonthID == this.Month && preventMasjed.Week5 == true && pWeek == 5)) {
              return true;
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Reads one week's cell. Week values outside 1 to 5 throw, like the matching setter.
    /// </summary>
    private int GetMsajedIDFromDistItem_Week(DistItem pDistItem, int pWeek) {
      if (pWeek == 1) {
        return pDistItem.masjedIDInW1;
      }
      else if (pWeek == 2) {
        return pDistItem.masjedIDInW2;
      }
      else if (pWeek == 3) {
        return pDistItem.masjedIDInW3;
      }
      else if (pWeek == 4) {
        return pDistItem.masjedIDInW4;
      }
      else if (pWeek == 5) {
        return pDistItem.masjedIDInW5;
      }
      else {
        throw new Exception("week Value " + pWeek + " Is not Valid.");
      }
    }
  }
}
