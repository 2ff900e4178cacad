/*
 * Assigns Msajed ids to Emams week by week for one Month, keeping the result in distItemList as
 * one DistItem row per Emam with one cell per week. Run sets the order of work: it shuffles both
 * input lists, builds the rows and msajedDict, places fixed entries, sorts the rows and marks
 * blocked weeks, and appends filler Msajed when Emams outnumber Msajed. It then fills the
 * remaining cells with a backtracking search that keeps each id unique within its row and within
 * its week. If that search does not finish, the furthest partial grid it reached is restored.
 * Empty cells are then refilled from Msajed unused that week, and single weeks are swapped between
 * rows to even out empty counts. The grid, msajedDict, the snapshot array and the per-week
 * counters are shared fields that each step expects earlier steps to have set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mosques
{
    public class MainDist_old
    {
        /// <summary>
        /// Sets nothing, so emamList, msajedList, Month, WeeksNum and the two restriction flags
        /// must be assigned before Run is called.
        /// </summary>
        public MainDist_old()
        {

        }

        /// <summary>
        /// Result of one step of TryDistributeBySudoKo. True means every row was handled, False
        /// makes the caller undo its own cell and try its next candidate, and Stop is passed
        /// straight up once IsStop has been raised.
        /// </summary>
        public enum SudokoRetType : byte
        {
            True = 0,
            False = 1,
            Stop = 2
        }

        /// <summary>
        /// Passed to each Emam when its candidate lists are built, and when true a swap in
        /// SwapOneMsajedFromItemLists also needs the two Emams to share mhfdID and mntkID.
        /// </summary>
        public bool IsRestrictMohafadat;
        /// <summary>
        /// Passed to each Emam when its candidate lists are built, and when true a swap in
        /// SwapOneMsajedFromItemLists also needs equal fea_e on both Emams.
        /// </summary>
        public bool IsRestrictFea;
        /// <summary>
        /// Outcome of the search in the last Run; any value other than True means the grid was
        /// taken from the best partial snapshot.
        /// </summary>
        public SudokoRetType IsOk = SudokoRetType.False;
        public string error = string.Empty;
        /// <summary>
        /// Month compared with MonthID in every prevent check and handed to the Emam filters for
        /// fixed and prevent entries.
        /// </summary>
        public int Month;

        /// <summary>
        /// Input Emams; Run shuffles this list in place, so its order changes on each call.
        /// </summary>
        public List<Emam> emamList = null;
        /// <summary>
        /// Input Msajed; Run shuffles it in place and appends filler entries to its end when Emams
        /// outnumber Msajed.
        /// </summary>
        public List<Msajed> msajedList = null;
        /// <summary>
        /// One row per Emam, rebuilt by InitDistList and reordered by the sorts and shuffles that
        /// follow.
        /// </summary>
        public List<DistItem> distItemList = null;
        /// <summary>
        /// Number of week columns. The per-week helpers accept weeks 1 to 5 and throw otherwise,
        /// while FillDistItemListWithMsajedObjectsFromDict accepts only 4 or 5.
        /// </summary>
        public int WeeksNum;

        /// <summary>
        /// Emams with at least one fixed entry, set by RunForFixed and read by
        /// LinkFixedEmamWithMasjed.
        /// </summary>
        private List<Emam> fixedEmamList = null;
        private List<Emam> preventedEmamList = null;

        /// <summary>
        /// Subsets for the week being processed, replaced on each pass of the week loops.
        /// </summary>
        private List<Emam> fixedEmamListByWeek = null;
        private List<Emam> preventedEmamListByWeek = null;

        private CryptoRandom rand = new CryptoRandom();

        /// <summary>
        /// Furthest cell reached by TryDistributeBySudoKo in row-major order. Starting at -1 makes
        /// the very first call count as progress, so a snapshot is taken at once.
        /// </summary>
        public int bestRow = -1;
        public int bestCol = -1;
        
        /// <summary>
        /// For each week, takes the Emams whose Msajed-prevent entries apply to that week and who
        /// are not blocked for the whole week. When such an Emam's candidate list for the week
        /// holds one or two Msajed, the first is written straight into the row, without the
        /// week-column check that RunForFixed makes.
        /// </summary>
        public void RunForPrevented()
        {
            preventedEmamList = GetEmamListWithPrevented();

            for (int i = 1; i <= WeeksNum; i++)
            {
                // Refreshes each Emam's filtered prevent list for week i; only Emams with entries
                // left for that week are kept.
                preventedEmamListByWeek = FilterPreventedEmamListByWeek(i);

                for (int p = preventedEmamListByWeek.Count - 1; p >= 0; p--)
                {
                    Emam em = preventedEmamListByWeek[p];

                    if (em.IsEmamPreventedInTime(Month, i) == false)
                    {
                        List<Msajed> msajedList = GetMsajedListForNormalEmam(em, i);

                        if (msajedList.Count == 1 || msajedList.Count == 2)
                        {
                            PutMsajedIDInDistItem_Week(em.distItem, i, msajedList[0].id_m);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes fixed entries into the grid before the search, week by week. Because
        /// TryDistributeBySudoKo steps over any nonzero cell, these values stay as placed. It needs
        /// InitDistList first, which builds msajedDict and links each Emam to its row.
        /// </summary>
        public void RunForFixed()
        {
            fixedEmamList = GetEmamListWithFixed();

            for (int i = 1; i <= WeeksNum; i++)
            {
                // Fill_FilteredEmamMasjedFixList refreshes every fixed Emam's filtered list for
                // this month and week, so the entries read below are those for week i.
                fixedEmamListByWeek = FilterFixedEmamListByWeek(i);
                // The list is sorted descending by fixPriority and then walked backwards, so the
                // lowest fixPriority, the highest priority, is applied first. That matters when
                // fixed assignments for the same week compete: a place already taken that week is
                // left to its first holder.
                SortFixedEmamListByFixPriority_ReverseOrder();

                for (int p = fixedEmamListByWeek.Count - 1; p >= 0; p--)
                {
                    Emam em = fixedEmamListByWeek[p];

                    // Only the first entry that resolves in msajedDict is tried. If that id
                    // already sits in week i, the Emam gets no fixed value that week, even when a
                    // later entry could have fitted.
                    Msajed m = GetMsajedForFixedEmam(em);
                    if (m != null && IsMsajedValidInWeek_Vertically(m.id_m, i))
                    {
                        PutMsajedIDInDistItem_Week(em.distItem, i, m.id_m);
                    }
                }
            }
        }

        /// <summary>
        /// Side effect: every Emam in preventedEmamList gets its filtered prevent list refreshed
        /// for pWeek, including those not returned.
        /// </summary>
        private List<Emam> FilterPreventedEmamListByWeek(int pWeek)
        {
            List<Emam> Result = new List<Emam>();

            foreach (Emam em in preventedEmamList)
            {
                em.Fill_FilteredEmamMasjedPreventList(Month, pWeek);
                if (em.filteredEmamMasjedPreventList.Count != 0)
                {
                    Result.Add(em);
                }
            }

            return Result;
        }
        
        /// <summary>
        /// Side effect: every fixed Emam gets its filtered list refreshed for pWeek, but
        /// FillFixPiority runs only for those returned, so fixPriority is current only for Emams
        /// with entries in this week.
        /// </summary>
        private List<Emam> FilterFixedEmamListByWeek(int pWeek)
        {
            List<Emam> Result = new List<Emam>();

            foreach (Emam item in fixedEmamList)
            {
                item.Fill_FilteredEmamMasjedFixList(Month, pWeek);
                if (item.filteredEmamMasjedFixList.Count != 0)
                {
                    item.FillFixPiority();
                    Result.Add(item);
                }
            }

            return Result;
        }

        /// <summary>
        /// Keeps emamList order; an Emam qualifies as soon as emamMasjedPreventList has one entry.
        /// </summary>
        private List<Emam> GetEmamListWithPrevented()
        {
            List<Emam> Result = new List<Emam>();

            foreach(Emam item in emamList)
            {
                if(item.emamMasjedPreventList.Count > 0)
                {
                    Result.Add(item);
                }
            }

            return Result;
        }

        /// <summary>
        /// Keeps emamList order; an Emam qualifies as soon as emamMasjedFixList has one entry.
        /// </summary>
        private List<Emam> GetEmamListWithFixed()
        {
            List<Emam> Result = new List<Emam>();

            foreach (Emam item in emamList)
            {
                if (item.emamMasjedFixList.Count > 0)
                {
                    Result.Add(item);
                }
            }

            return Result;
        }

        /// <summary>
        /// Bubble sort, highest Mohafada_Fea_Value first. It swaps only on strict less-than, so
        /// equal values keep their order, and it ends after a pass without swaps. Empty or one-item
        /// lists finish after one pass.
        /// </summary>
        public static void SortMsajedListByMohafada_Fea_Value(List<Msajed> list)
        {
            int i;
            bool swapped = true;
            while (swapped)
            {
                swapped = false;
                for (i = 0; i < list.Count - 1; i++)
                {
                    if (list[i].Mohafada_Fea_Value < list[i + 1].Mohafada_Fea_Value)
                    {
                        Msajed temp = list[i];
                        list[i] = list[i + 1];
                        list[i + 1] = temp;

                        swapped = true;
                    }
                }
            }
        }

        /// <summary>
        /// Ascending by emamID, swapping only on strict greater-than so equal ids keep their order.
        /// </summary>
        public void SortDistItemListForViewByEmamID()
        {
            int i;
            bool swapped = true;
            while (swapped)
            {
                swapped = false;
                for (i = 0; i < distItemList.Count - 1; i++)
                {
                    if (distItemList[i].emamID > distItemList[i + 1].emamID)
                    {
                        DistItem temp = distItemList[i];
                        distItemList[i] = distItemList[i + 1];
                        distItemList[i + 1] = temp;

                        swapped = true;
                    }
                }
            }
        }

        /// <summary>
        /// Ascending by emamName using string.CompareTo, which compares with the current culture's
        /// rules.
        /// </summary>
        public void SortDistItemListForViewByEmamName()
        {
            int i;
            bool swapped = true;
            while (swapped)
            {
                swapped = false;
                for (i = 0; i < distItemList.Count - 1; i++)
                {
                    if (distItemList[i].emamName.CompareTo(distItemList[i + 1].emamName) > 0)
                    {
                        DistItem temp = distItemList[i];
                        distItemList[i] = distItemList[i + 1];
                        distItemList[i + 1] = temp;

                        swapped = true;
                    }
                }
            }
        }

        /// <summary>
        /// Most empty weeks first. It uses numOfEmpty as stored, so CalcNumOfEmpty must have run on
        /// every row beforehand, as Run does near its end.
        /// </summary>
        public void SortDistItemListForViewByEmpty()
        {
            int i;
            bool swapped = true;
            while (swapped)
            {
                swapped = false;
                for (i = 0; i < distItemList.Count - 1; i++)
                {
                    if (distItemList[i].numOfEmpty < distItemList[i + 1].numOfEmpty)
                    {
                        DistItem temp = distItemList[i];
                        distItemList[i] = distItemList[i + 1];
                        distItemList[i + 1] = temp;

                        swapped = true;
                    }
                }
            }
        }

        /// <summary>
        /// Moves rows whose Emam has more Msajed-prevent entries to the top. The bubble sort is
        /// stable, so rows with equal counts keep the random order from the shuffle in Run. The
        /// search fills rows top to bottom, so this order decides which Emams get first pick.
        /// </summary>
        private void SortDistItemListBy_MasajedPrevent_Count()
        {
            int i;
            bool swapped = true;
            while (swapped)
            {
                swapped = false;
                for (i = 0; i < distItemList.Count - 1; i++)
                {
                    if (distItemList[i].emam.emamMasjedPreventList.Count < distItemList[i + 1].emam.emamMasjedPreventList.Count)
                    {
                        DistItem temp = distItemList[i];
                        distItemList[i] = distItemList[i + 1];
                        distItemList[i + 1] = temp;

                        swapped = true;
                    }
                }
            }
        }

        /// <summary>
        /// For Emams whose Msajed Prevent Count Is  Zero .... So If Current One is Prevent From Emam and Other Which is Before him is Not Prevented From Him
        /// Switch The Order ...
        /// Results => High Number {Prevent From Emam, Not From Msajed} Will be at the Bottom
        /// </summary>
        private void SortDistItemListBy_EmamPrevent_ZeroMsjedPrevent_ReversOrder()
        {
            // The previous sort put all zero-count rows together at the bottom. Comparing only
            // pairs where both counts are zero therefore sorts that tail ascending by
            // emamPreventList.Count and leaves the upper rows alone. For example, tail counts 2,
            // 0, 1 become 0, 1, 2.
            int i;
            bool swapped = true;
            while (swapped)
            {
                swapped = false;
                for (i = 0; i < distItemList.Count - 1; i++)
                {
                    if (distItemList[i].emam.emamMasjedPreventList.Count == 0 && distItemList[i + 1].emam.emamMasjedPreventList.Count == 0)
                    {
                        if (distItemList[i].emam.emamPreventList.Count > distItemList[i + 1].emam.emamPreventList.Count)
                        {
                            DistItem temp = distItemList[i];
                            distItemList[i] = distItemList[i + 1];
                            distItemList[i + 1] = temp;

                            swapped = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Highest fixPriority first, so that walking the list from the end visits the lowest
        /// fixPriority first.
        /// </summary>
        private void SortFixedEmamListByFixPriority_ReverseOrder()
        {
            int i;
            bool swapped = true;
            while (swapped)
            {
                swapped = false;
                for (i = 0; i < fixedEmamListByWeek.Count - 1; i++)
                {
                    if (fixedEmamListByWeek[i].fixPriority < fixedEmamListByWeek[i + 1].fixPriority)
                    {
                        Emam temp = fixedEmamListByWeek[i];
                        fixedEmamListByWeek[i] = fixedEmamListByWeek[i + 1];
                        fixedEmamListByWeek[i + 1] = temp;

                        swapped = true;
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes numOfEmpty for each row first, so the order reflects the grid as it is now,
        /// then sorts with the most empty weeks first.
        /// </summary>
        private void SortItemListByNumOfEmpty_Desc(List<DistItem> pList)
        {
            foreach(DistItem item in pList)
            {
                CalcNumOfEmpty(item);
            }
            
            int i;
            bool swapped = true;
            while (swapped)
            {
                swapped = false;
                for (i = 0; i < pList.Count - 1; i++)
                {
                    if (pList[i].numOfEmpty < pList[i + 1].numOfEmpty)
                    {
                        DistItem temp = pList[i];
                        pList[i] = pList[i + 1];
                        pList[i + 1] = temp;

                        swapped = true;
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes numOfEmpty for each row first, then sorts with the fewest empty weeks first.
        /// </summary>
        private void SortItemListByNumOfEmpty_Asc(List<DistItem> pList)
        {
            foreach (DistItem item in pList)
            {
                CalcNumOfEmpty(item);
            }

            int i;
            bool swapped = true;
            while (swapped)
            {
                swapped = false;
                for (i = 0; i < pList.Count - 1; i++)
                {
                    if (pList[i].numOfEmpty > pList[i + 1].numOfEmpty)
                    {
                        DistItem temp = pList[i];
                        pList[i] = pList[i + 1];
                        pList[i + 1] = temp;

                        swapped = true;
                    }
                }
            }
        }

        /// <summary>
        /// Counts weeks holding zero or any negative value, so plain empty cells and the -100 marks
        /// left by the search both count. Weeks 1 to 4 are always checked and week 5 only when
        /// WeeksNum is 5. For example, with four weeks, W1=12, W2=0, W3=-100 and W4=7 give 2.
        /// </summary>
        private void CalcNumOfEmpty(DistItem pItem)
        {
            byte count = 0;

            if (pItem.masjedIDInW1 <= 0)
            {
                count++;
            }
            if (pItem.masjedIDInW2 <= 0)
            {
                count++;
            }
            if (pItem.masjedIDInW3 <= 0)
            {
                count++;
            }
            if (pItem.masjedIDInW4 <= 0)
            {
                count++;
            }
            if (WeeksNum == 5 && pItem.masjedIDInW5 <= 0)
            {
                count++;
            }

            pItem.numOfEmpty = count;
        }

        /// <summary>
        /// Puts rows back in ascending emamID order after the shuffles and sorts done earlier in
        /// Run.
        /// </summary>
        private void SortDistItemListByEmamID()
        {
            int i;
            bool swapped = true;
            while (swapped)
            {
                swapped = false;
                for (i = 0; i < distItemList.Count - 1; i++)
                {
                    if (distItemList[i].emamID > distItemList[i + 1].emamID)
                    {
                        DistItem temp = distItemList[i];
                        distItemList[i] = distItemList[i + 1];
                        distItemList[i + 1] = temp;

                        swapped = true;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the resolved Msajed on each entry of every fixed Emam's filtered list; ids
        /// missing from msajedDict get null. The filtered lists are those left by the last week
        /// that RunForFixed handled, so this must come after it.
        /// </summary>
        private void LinkFixedEmamWithMasjed()
        {
            foreach (Emam em in fixedEmamList)
            {
                foreach (EmamMasjedFix emamMsajedFix in em.filteredEmamMasjedFixList)
                {
                    emamMsajedFix.msajedRef = this.GetMsajedByID(emamMsajedFix.MasjedID);
                }
            }
        }

        /// <summary>
        /// Fisher–Yates shuffle: n steps down from Count-1 to 1, and position n swaps with a random
        /// index between 0 and n. It relies on rand.Next(n + 1) returning a value in that range.
        /// Lists of zero or one item are left unchanged.
        /// </summary>
        private void ShuffleEmamList(List<Emam> pList)
        {
            CryptoRandom rand = new CryptoRandom();

            int n = pList.Count;
            while (n > 1)
            {
                n--;
                Emam value;
                int k = rand.Next(n + 1);
                value = pList[k];
                pList[k] = pList[n];
                pList[n] = value;
            }
        }

        /// <summary>
        /// Same shuffle applied to the grid rows; TryReDistributeForEmpty calls it before each week
        /// so the rows compete in a new order.
        /// </summary>
        private void ShuffleDistItemList()
        {
            Console.WriteLine("Shuffle Rows ....");
            CryptoRandom rand = new CryptoRandom();

            int n = distItemList.Count;
            while (n > 1)
            {
                n--;
                DistItem value;
                int k = rand.Next(n + 1);
                value = distItemList[k];
                distItemList[k] = distItemList[n];
                distItemList[n] = value;
            }
        }

        /// <summary>
        /// Same shuffle for a Msajed list, done in place.
        /// </summary>
        private void ShuffleMsajedList(List<Msajed> pMsajedList)
        {
            CryptoRandom rand = new CryptoRandom();

            int n = pMsajedList.Count;
            while (n > 1)
            {
                n--;
                Msajed value;
                int k = rand.Next(n + 1);
                value = pMsajedList[k];
                pMsajedList[k] = pMsajedList[n];
                pMsajedList[n] = value;
            }
        }

        /// <summary>
        /// Returns null when the id is not a key. msajedDict must already exist, and filler ids are
        /// never found because fillers are appended after it is built.
        /// </summary>
        private Msajed GetMsajedByID(int pID)
        {
            Msajed Result = null;

            msajedDict.TryGetValue(pID, out Result);

            return Result;
        }

        /// <summary>
        /// Creates one row per Emam in the current, already shuffled, order and links each Emam to
        /// its row through em.distItem, which IsMsajedExistsInRow and the refill step rely on.
        /// </summary>
        public void InitDistList()
        {
            distItemList = new List<DistItem>(emamList.Count);

            DistItem dItem;
            foreach(Emam em in emamList)
            {
                dItem = new DistItem();
                dItem.emamID = em.id_e;
                dItem.emam = em;

                em.distItem = dItem;

                distItemList.Add(dItem);
            }

            msajedDict = new Dictionary<int, Msajed>(msajedList.Count);
            foreach (Msajed msa in msajedList)
            {
                // Dictionary.Add throws an ArgumentException when two Msajed share an id_m.
                msajedDict.Add(msa.id_m, msa);
            }
        }
        
        /// <summary>
        /// Candidate check for the search. A filler id, one at or below FAKE_MSAJED_ID, is refused
        /// once its week's budget is used up. Any id is refused if it already appears anywhere in
        /// the column or anywhere in the row. The tested cell is zero when this is called, so it
        /// does not match itself.
        /// </summary>
        private bool isValid(int pMsajedID, int row, int column)
        {
            if(pMsajedID <= Msajed.FAKE_MSAJED_ID && num_of_allowed_fake_per_col_arr[column] <= 0)
            {
                return false;
            }

            int j = 0;

            for (j = 0; j < this.rows; j++)
            {
                if (distItemList[j][column] == pMsajedID) { return false; }
            }

            for (j = 0; j < this.cols; j++)
            {
                if (distItemList[row][j] == pMsajedID) { return false; }
            }

            return true;
        }

        /// <summary>
        /// A row and column pair; the only use here is anchor.
        /// </summary>
        public class Cell {
            public int Row = 0;
            public int Col = 0;
            public Cell(int pRow,int pCol)
            {
                Row = pRow;
                Col = pCol;
            }
        }
        /// <summary>
        /// Earliest cell the search has gone back to since the last snapshot. StoreBestSolution
        /// copies only the rows from anchor.Row to bestRow, because rows above it have not changed
        /// since they were last copied.
        /// </summary>
        private Cell anchor = new Cell(0, 0);
        /// <summary>
        /// Depth-first backtracking in row-major order with one call, and one stack frame, per
        /// cell, so the depth can reach rows × cols. Nonzero cells are stepped over. An empty cell
        /// tries each Msajed from the Emam's candidate list for week column+1 that passes isValid,
        /// and undoes its choice when the rest of the grid fails. It also snapshots the furthest
        /// point reached, so Run can restore it after False or Stop.
        /// </summary>
        public SudokoRetType TryDistributeBySudoKo(int row, int column)
        {
            if (IsStop) { return SudokoRetType.Stop; }

            // Moving past the last row means every cell was handled, which ends the whole search
            // with True.
            if (this.rows == row)
            {
                return SudokoRetType.True;
            }
            // When backtracking returns to a cell before the anchor, the anchor moves back with
            // it, widening the rows the next snapshot must copy. The console line marks such a
            // return when it lands on the first column.
            if (IsPointPreceed(row, column, anchor.Row, anchor.Col))
            {
                if (column == 0) { Console.WriteLine( anchor.Row + " / " + rows + "  <<<---"); }
                anchor.Row = row;
                anchor.Col = column;
            }
            bool should_save = false;
            // Reaching a new furthest cell triggers a snapshot. For example, with the best at
            // (3,2), reaching (3,4) or (4,0) copies rows anchor.Row to bestRow, and the anchor
            // then jumps to the new best. The snapshot is taken before this cell is decided, so
            // the saved row can still hold zeros from here on.
            if (row > bestRow) { bestRow = row; bestCol = column; should_save = true; Console.WriteLine( row + " / " + rows + "  --->>>"); }
            else if (row == bestRow && column > bestCol) { bestCol = column; should_save = true; }
            if (should_save)
            {
                StoreBestSolution();
                anchor.Row = bestRow;
                anchor.Col = bestCol;
            }

            // Cells set before the search, and -100 marks, are never changed here; the call only
            // forwards to the next cell and passes True or Stop straight up.
            if(distItemList[row][column] != 0)
            {
                if (column == this.cols - 1)
                {
                    SudokoRetType temp = TryDistributeBySudoKo(row + 1, 0);
                    if (temp == SudokoRetType.True || temp == SudokoRetType.Stop) { return temp; }
                }
                else
                {
                    SudokoRetType temp = TryDistributeBySudoKo(row, column + 1);
                    if (temp == SudokoRetType.True || temp == SudokoRetType.Stop) { return temp; }
                }
                return SudokoRetType.False;
            }

            DistItem item = distItemList[row];
            Emam em = item.emam;
            int week = column + 1;

            List<Msajed> availMsajedList = GetMsajedListForNormalEmam(em, week);

            // No candidate exists for this Emam and week, so the cell gets -100, which
            // CalcNumOfEmpty counts as empty and the nonzero check treats as settled. The mark is
            // not cleared on backtrack; the candidate list for this cell does not change, so a
            // revisit would reach the same result.
            if (availMsajedList.Count == 0)
            {
                distItemList[row][column] = -100;
                if (column == this.cols - 1)
                {
                    SudokoRetType temp = TryDistributeBySudoKo(row + 1, 0);
                    if (temp == SudokoRetType.True || temp == SudokoRetType.Stop) { return temp; }
                }
                else
                {
                    SudokoRetType temp = TryDistributeBySudoKo(row, column + 1);
                    if (temp == SudokoRetType.True || temp == SudokoRetType.Stop) { return temp; }
                }
            }
            else
            {  
                // Candidates are tried in list order, so the first valid one is kept unless the
                // cells after it fail. That order comes from how each Emam built its list from the
                // shuffled msajedList.
                foreach (Msajed msj in availMsajedList)
                {
                    if (isValid(msj.id_m, row, column))
                    {
                        distItemList[row][column] = msj.id_m;
                        // Placing a filler spends one from this week's budget; the budget is given
                        // back when the choice is undone below.
                        if(msj.id_m <= Msajed.FAKE_MSAJED_ID) { num_of_allowed_fake_per_col_arr[column]--; }
                        if (column == this.cols - 1)
                        {
                            SudokoRetType temp = TryDistributeBySudoKo(row + 1, 0);
                            if (temp == SudokoRetType.True || temp == SudokoRetType.Stop) { return temp; }
                        }
                        else
                        {
                            SudokoRetType temp = TryDistributeBySudoKo(row, column + 1);
                            if (temp == SudokoRetType.True || temp == SudokoRetType.Stop) { return temp; }
                        }

                        // Clearing the cell and restoring the filler budget before the next
                        // candidate keeps isValid's row and column scans and the budget in step
                        // with the grid.
                        distItemList[row][column] = 0;
                        if (msj.id_m <= Msajed.FAKE_MSAJED_ID) { num_of_allowed_fake_per_col_arr[column]++; }
                    }
                }
                // Every candidate failed, so the caller undoes its own cell and moves to its next
                // option.
                return SudokoRetType.False;
            }

            return SudokoRetType.False;
        }
        
        /// <summary>
        /// True when (pRow1, pCol1) comes strictly before (pRow2, pCol2) in row-major order. For
        /// example, (2,5) precedes (3,0), and a point does not precede itself.
        /// </summary>
        private bool IsPointPreceed(int pRow1, int pCol1, int pRow2, int pCol2)
        {
            if(pRow1 < pRow2)
            {
                return true;
            }
            else if(pRow1 == pRow2 && pCol1 < pCol2)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Read on every step of both searches. Setting it makes TryDistributeBySudoKo return Stop,
        /// after which Run restores the best snapshot. Run sets it back to false at its start.
        /// </summary>
        public bool IsStop = false;

        /// <summary>
        /// Seeds the snapshot with the grid as it stands before the search, including fixed and
        /// blocked cells, so rows the search never reaches keep those values after
        /// RestoreBestSolution. It needs rows and cols set first.
        /// </summary>
        private void InitializeBestSolutionFromDistItems()
        {
            this.best_sol_arr = new int[this.rows, this.cols];

            for (int i = 0; i < this.rows; i++)
            {
                for (int j = 0; j < this.cols; j++)
                {
                    this.best_sol_arr[i, j] = distItemList[i][j];
                }
            }
        }

        /// <summary>
        /// Copies rows anchor.Row through bestRow, inclusive, in full.
        /// </summary>
        private void StoreBestSolution()
        {
            for (int i = this.anchor.Row; i <= this.bestRow; i++)
            {
                for (int j = 0; j < this.cols; j++)
                {
                    this.best_sol_arr[i, j] = distItemList[i][j];
                }
            }
        }

        /// <summary>
        /// Overwrites every grid cell with the snapshot, including cells the search had filled past
        /// the saved point.
        /// </summary>
        private void RestoreBestSolution()
        {
            for (int i = 0; i < this.rows; i++)
            {
                for (int j = 0; j < this.cols; j++)
                {
                    distItemList[i][j] = this.best_sol_arr[i, j];
                }
            }
        }

        private int[,] best_sol_arr = null;
        /// <summary>
        /// Grid size for the search; Run sets them from distItemList.Count and WeeksNum just before
        /// the search starts.
        /// </summary>
        public int rows = 0, cols = 0;
        /// <summary>
        /// Per-week count of filler ids the search may still place, indexed by column, that is,
        /// week minus one.
        /// </summary>
        private int[] num_of_allowed_fake_per_col_arr;
        /// <summary>
        /// The step order matters. InitDistList must come before anything that uses em.distItem or
        /// msajedDict. Blocked weeks are marked after fixed entries and overwrite any fixed value
        /// in the same week. Fillers must be appended before FillDistItemsByAvaiableMsajedList so
        /// Emams can be offered them. The search needs rows, cols and the snapshot to be set first.
        /// </summary>
        public void Run()
        {
            IsStop = false;

            Console.WriteLine("Shuffle Msajed List ......");
            // Both shuffles make the result differ from one run to the next, since the search
            // keeps the first candidate that works and the sorts keep ties in their shuffled
            // order.
            ShuffleMsajedList(msajedList);

            Console.WriteLine("Shuffle Emam List ......");
            ShuffleEmamList(emamList);

            Console.WriteLine("Initilize ......");
            InitDistList();

            Console.WriteLine("Handle Fixed......");
            RunForFixed();

            // Rows are reordered after fixed entries are placed; the order matters to the search,
            // which fills rows from the top.
            SortDistItemListBy_MasajedPrevent_Count();
            SortDistItemListBy_EmamPrevent_ZeroMsjedPrevent_ReversOrder();
            FillDistItemsByPreventEmams();

            // Fillers are made only when Emams outnumber Msajed; otherwise no filler ids exist and
            // the filler budget is never consulted by isValid.
            if (emamList.Count > msajedList.Count)
            {
                int extra_num = emamList.Count - msajedList.Count;

                // minPreventCountPerCol keeps its int.MaxValue start only when no week was
                // counted, in which case no budgets are set and every extra row gets a filler.
                if (minPreventCountPerCol != int.MaxValue)
                {
                    // Preachers who are blocked in a week already take up a row without a place,
                    // so fewer fillers are needed. For example, with 50 preachers and 40 places,
                    // extra_num is 10. If the fewest blocked in any week is 3, then 7 fillers are
                    // created. For a week with 5 blocked, the budget is 10 - 5 = 5.
                    num_of_allowed_fake_per_col_arr = new int[WeeksNum];
                    for (int i = 0; i < WeeksNum; i++)
                    {
                        num_of_allowed_fake_per_col_arr[i] = extra_num - prevent_count_arr[i];
                    }

                    extra_num -= minPreventCountPerCol;
                }

                // Filler ids count down from FAKE_MSAJED_ID, so they differ from each other and
                // are all at or below it, which is how isValid, GetAvailMsajedList and the search
                // tell them apart.
                for (int i = 0; i < extra_num; i++)
                {
                    msajedList.Add(new Msajed { id_m = Msajed.FAKE_MSAJED_ID - i });
                }
            }

            FillDistItemsByAvaiableMsajedList();

            this.rows = this.distItemList.Count;
            this.cols = this.WeeksNum;
            InitializeBestSolutionFromDistItems();
            IsOk = TryDistributeBySudoKo(0, 0);
            // Any result other than True, whether False or Stop, puts the furthest partial grid
            // back.
            if(IsOk != SudokoRetType.True) { RestoreBestSolution(); }

            // Both passes run whether or not the search completed. After a complete search no cell
            // is exactly zero, so the refill returns early for each week, but -100 cells can still
            // take part in swaps.
            TryReDistributeForEmpty();
            HandleUnfairnessBasedOnEmptyCount();

            foreach (DistItem item in distItemList)
            {
                CalcNumOfEmpty(item);
            }

            Console.WriteLine("Please Wait......");
            
            Console.WriteLine("Sorting By Emam ID......");
            // Rows go back to Emam id order after the shuffles.
            SortDistItemListByEmamID();

            Console.WriteLine("Preparing for Display......");
            // Resolves ids to objects for display; it comes last because later changes to the week
            // ids would not reach msajed1 to msajed5.
            FillDistItemListWithMsajedObjectsFromDict();

            Console.WriteLine("Ready......");
        }

        /// <summary>
        /// Has each Emam build its per-week candidate lists, later read through
        /// GetMsajedListForNormalEmam, from the full msajedList including any fillers, using Month,
        /// WeeksNum and both restriction flags.
        /// </summary>
        private void FillDistItemsByAvaiableMsajedList()
        {
            foreach (DistItem item in distItemList)
            {
                item.emam.FillAvailableMsajedListFrom_All_Msajed(this.Month, this.WeeksNum, this.msajedList, this.IsRestrictMohafadat, this.IsRestrictFea);
            }
        }

        /// <summary>
        /// Evens out empty weeks by moving one filled week from a row with few empties to a row
        /// with many. Each pair below differs by at least two, so a move narrows the gap without
        /// reversing it; for example, rows with 3 and 1 empties end with 2 each. Pairs run from the
        /// widest gap down, and the whole sequence runs twice because the counts change after each
        /// call.
        /// </summary>
        private void HandleUnfairnessBasedOnEmptyCount()
        {
            Console.WriteLine("Make Distribution Fairy ...");

            foreach (DistItem item in distItemList)
            {
        		CalcNumOfEmpty(item);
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

            //Repeate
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

            foreach (DistItem item in distItemList)
            {
                this.CalcNumOfEmpty(item);
            }
        }

        /// <summary>
        /// Selects rows by exact numOfEmpty, so the counts must be current; it recalculates every
        /// row after a swap attempt so the next call sees fresh counts. It returns true whenever
        /// both groups are non-empty, even if no swap passed the checks.
        /// </summary>
        private bool SwapItemsByEmptyCounts(byte pCount1, byte pCount2)
        {
            List<DistItem> countList1 = GetItemListWithEmptyCount(pCount1);
            if (countList1.Count != 0)
            {
                List<DistItem> countList2 = GetItemListWithEmptyCount(pCount2);
                if (countList2.Count != 0)
                {
                    SwapOneMsajedFromItemLists(countList1, countList2);
                    
                    //Recalc
                	foreach (DistItem item in this.distItemList) 
                	{ 
                		CalcNumOfEmpty(item);
                	}
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

         /// <summary>
         /// itemListTwo holds the rows with more empty weeks and itemListZero holds those with
         /// fewer. A swap needs an empty, non-blocked, non-fixed week in the first row, and a
         /// filled, non-blocked, non-fixed week in the second row. The second row's place must also
         /// be real, not already be in the first row, and not barred for the first row's preacher
         /// that week. Each row with fewer empties gives up at most one week, because it is removed
         /// from the list after a swap.
         /// </summary>
         private void SwapOneMsajedFromItemLists(List<DistItem> itemListTwo, List<DistItem> itemListZero)
        {
            if (itemListTwo.Count != 0 && itemListZero.Count != 0)
            {
                foreach (DistItem item1 in itemListTwo)
                {
                    for (int j = itemListZero.Count - 1; j >= 0; j--)
                    {
                        DistItem item0 = itemListZero[j];

                        //Same Mohafada or Mntka
                    	if (IsRestrictMohafadat == false || item1.emam.mhfdID == item0.emam.mhfdID)
                    	{
                            if (IsRestrictMohafadat == false || item1.emam.mntkID == item0.emam.mntkID)
                            {
                                if (IsRestrictFea == false || item1.emam.fea_e == item0.emam.fea_e)
                                {
                                    bool isSwapDone = false;
                                    //try to swap one object to this two items
                                    for (int week = 1; week <= WeeksNum; week++)
                                    {
                                        int vl1 = item1.GetMsajedIDByWeek(week);

                                        // vl1 <= 0 takes both plain empty cells and -100 marks,
                                        // but not blocked weeks or fixed weeks. Whatever value
                                        // item1 held moves to item0, so item0 gains that empty or
                                        // mark.
                                        if (vl1 <= 0 && 
                                            vl1 != Msajed.PREVENT_DIST_MSAJED_ID && 
                                            item1.emam.emamMsajedFix_arr[week -1] == false)
                                        {
                                            // Both rows give and take in the same week, so that
                                            // week's column keeps the same set of ids and no id
                                            // appears twice in it.
                                            int vl0 = item0.GetMsajedIDByWeek(week);
                                            if (
                                                vl0 > 0 && 
                                                item0.emam.emamMsajedFix_arr[week - 1] == false &&
                                                item1.IsContainMsajedID(vl0) == false &&
                                                item1.emam.IsEmamPrevented_from_Msajed_InTime(vl0, Month, week) == false
                                                )
                                            {
                                                item1.SetMsajedValueByWeek(vl0, week);
                                                item0.SetMsajedValueByWeek(vl1, week);
                                                itemListZero.RemoveAt(j);
                                                
                                                isSwapDone = true;
                                                break;
                                            }
                                        }
                                    }

                                    // Each row with more empties receives at most one week per
                                    // call, because the scan moves on to the next such row after a
                                    // swap.
                                    if (isSwapDone == true)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rows whose stored numOfEmpty equals pCount, in current grid order.
        /// </summary>
        private List<DistItem> GetItemListWithEmptyCount(byte pCount)
        {
            List<DistItem> Result = new List<DistItem>();

            foreach (DistItem item in distItemList)
            {
                if (item.numOfEmpty == pCount)
                {
                    Result.Add(item);
                }
            }

            return Result;
        }

        /// <summary>
        /// Number of rows blocked in each week, indexed by week minus one; filled by
        /// FillDistItemsByPreventEmams and read by Run to set the filler budgets.
        /// </summary>
        private int[] prevent_count_arr;
        /// <summary>
        /// Marks every week in which an Emam is blocked with PREVENT_DIST_MSAJED_ID, overwriting
        /// any value already in that cell, so the search steps over those cells. It counts the
        /// marks per week and keeps the smallest count.
        /// </summary>
        private void FillDistItemsByPreventEmams()
        {
            prevent_count_arr = new int[WeeksNum];

            foreach (DistItem item in distItemList)
            {
                for (int i = 1; i <= WeeksNum; i++)
                {
                    if (item.emam.IsEmamPreventedInTime(Month, i) == true)
                    {
                        PutMsajedIDInDistItem_Week(item, i, Msajed.PREVENT_DIST_MSAJED_ID);
                        prevent_count_arr[i - 1]++;
                    }
                }
            }

            for (int i = 0; i < WeeksNum; i++)
            {
                if(prevent_count_arr[i] < minPreventCountPerCol)
                {
                    minPreventCountPerCol = prevent_count_arr[i];
                }
            }
        }
        /// <summary>
        /// The int.MaxValue start lets the first counted week always lower it.
        /// </summary>
        private int minPreventCountPerCol = int.MaxValue;

        /// <summary>
        /// Refills cells left at zero, one week at a time with a fresh row shuffle before each, so
        /// which rows receive scarce Msajed varies between runs. Week 5 is handled only when
        /// WeeksNum is 5.
        /// </summary>
        private void TryReDistributeForEmpty()
        {
            ShuffleDistItemList();
            TryReDistributeForEmpty_W1();

            ShuffleDistItemList();
            TryReDistributeForEmpty_W2();

            ShuffleDistItemList();
            TryReDistributeForEmpty_W3();

            ShuffleDistItemList();
            TryReDistributeForEmpty_W4();

            if (this.WeeksNum == 5)
            {
                ShuffleDistItemList();
                TryReDistributeForEmpty_W5();
            }
        }

        /// <summary>
        /// Splits week 1 into rows whose cell is exactly zero and the ids already used that week,
        /// leaving blocked cells out of both. Any other nonzero value, including -100 marks and
        /// filler ids, goes into the used list, and -100 cells are not refilled here.
        /// </summary>
        private void TryReDistributeForEmpty_W1() 
        { 
            Console.WriteLine("Trying to Recover Empty cells In Week 1 ..."); 
            List<DistItem> itemListWithEmpty = new List<DistItem>();
 
            //Filling And Finding Available Items 
            List<int> mjInW1List = new List<int>(this.distItemList.Count); 
            foreach (DistItem item in this.distItemList) 
            { 
                if (item.masjedIDInW1 == 0) 
                { 
                    itemListWithEmpty.Add(item); 
                } 
                else if (item.masjedIDInW1 != Msajed.PREVENT_DIST_MSAJED_ID) 
                { 
                    mjInW1List.Add(item.masjedIDInW1); 
                } 
            } 
 
            //>> There is No Emptty Cells .... return; 
            if (itemListWithEmpty.Count == 0) 
            { 
                return; 
            } 
 
            //>> There Is Empty Cells ....
            List<Msajed> availMsajedList = GetAvailMsajedList(mjInW1List); 
            DistributeAvailableMsajedToItemsWithEmpty(availMsajedList, itemListWithEmpty, 1); 
        } 
 
        /// <summary>
        /// Same steps as TryReDistributeForEmpty_W1, applied to week 2.
        /// </summary>
        private void TryReDistributeForEmpty_W2() 
        { 
            Console.WriteLine("Trying to Recover Empty cells In Week 2 ..."); 
            List<DistItem> itemListWithEmpty = new List<DistItem>(); 
 
            //Filling And Finding Available Items 
            List<int> mjInW2List = new List<int>(this.distItemList.Count); 
            foreach (DistItem item in this.distItemList) 
            { 
                if (item.masjedIDInW2 == 0) 
                { 
                    itemListWithEmpty.Add(item); 
                } 
                else if (item.masjedIDInW2 != Msajed.PREVENT_DIST_MSAJED_ID) 
                { 
                    mjInW2List.Add(item.masjedIDInW2); 
                } 
            } 
 
            //>> There is No Emptty Cells .... return; 
            if (itemListWithEmpty.Count == 0) 
            { 
                return; 
            } 
 
            //>> There Is Empty Cells ....
            List<Msajed> availMsajedList = GetAvailMsajedList(mjInW2List); 
            DistributeAvailableMsajedToItemsWithEmpty(availMsajedList, itemListWithEmpty, 2); 
        } 
 
        /// <summary>
        /// Same steps as TryReDistributeForEmpty_W1, applied to week 3.
        /// </summary>
        private void TryReDistributeForEmpty_W3() 
        { 
            Console.WriteLine("Trying to Recover Empty cells In Week 3 ..."); 
            List<DistItem> itemListWithEmpty = new List<DistItem>(); 
 
            //Filling And Finding Available Items 
            List<int> mjInW3List = new List<int>(this.distItemList.Count); 
            foreach (DistItem item in this.distItemList) 
            { 
                if (item.masjedIDInW3 == 0) 
                { 
                    itemListWithEmpty.Add(item); 
                } 
                else if (item.masjedIDInW3 != Msajed.PREVENT_DIST_MSAJED_ID) 
                { 
                    mjInW3List.Add(item.masjedIDInW3); 
                } 
            } 
 
            //>> There is No Emptty Cells .... return; 
            if (itemListWithEmpty.Count == 0) 
            { 
                return; 
            } 
 
            //>> There Is Empty Cells ....
            List<Msajed> availMsajedList = GetAvailMsajedList(mjInW3List); 
            DistributeAvailableMsajedToItemsWithEmpty(availMsajedList, itemListWithEmpty, 3); 
        } 
 
        /// <summary>
        /// Same steps as TryReDistributeForEmpty_W1, applied to week 4.
        /// </summary>
        private void TryReDistributeForEmpty_W4() 
        { 
            Console.WriteLine("Trying to Recover Empty cells In Week 4 ..."); 
            List<DistItem> itemListWithEmpty = new List<DistItem>(); 
 
            //Filling And Finding Available Items 
            List<int> mjInW4List = new List<int>(this.distItemList.Count); 
            foreach (DistItem item in this.distItemList) 
            { 
                if (item.masjedIDInW4 == 0) 
                { 
                    itemListWithEmpty.Add(item); 
                } 
                else if (item.masjedIDInW4 != Msajed.PREVENT_DIST_MSAJED_ID) 
                { 
                    mjInW4List.Add(item.masjedIDInW4); 
                } 
            } 
 
            //>> There is No Emptty Cells .... return; 
            if (itemListWithEmpty.Count == 0) 
            { 
                return; 
            } 
 
            //>> There Is Empty Cells ....
            List<Msajed> availMsajedList = GetAvailMsajedList(mjInW4List); 
            DistributeAvailableMsajedToItemsWithEmpty(availMsajedList, itemListWithEmpty, 4); 
        } 
         
        /// <summary>
        /// Same steps as TryReDistributeForEmpty_W1, applied to week 5.
        /// </summary>
        private void TryReDistributeForEmpty_W5() 
        { 
            Console.WriteLine("Trying to Recover Empty cells In Week 5 ..."); 
            List<DistItem> itemListWithEmpty = new List<DistItem>(); 
 
            //Filling And Finding Available Items 
            List<int> mjInW5List = new List<int>(this.distItemList.Count); 
            foreach (DistItem item in this.distItemList) 
            { 
                if (item.masjedIDInW5 == 0) 
                { 
                    itemListWithEmpty.Add(item); 
                } 
                else if (item.masjedIDInW5 != Msajed.PREVENT_DIST_MSAJED_ID) 
                { 
                    mjInW5List.Add(item.masjedIDInW5); 
                } 
            } 
 
            //>> There is No Emptty Cells .... return; 
            if (itemListWithEmpty.Count == 0) 
            { 
                return; 
            } 
 
            //>> There Is Empty Cells ....
            List<Msajed> availMsajedList = GetAvailMsajedList(mjInW5List); 
            DistributeAvailableMsajedToItemsWithEmpty(availMsajedList, itemListWithEmpty, 5); 
        } 
 
        /// <summary>
        /// Picks a strategy by supply. With fewer free Msajed than empty rows, V2 walks the Msajed
        /// so each one is placed; otherwise V1 walks the rows so each row gets a chance. For
        /// example, 3 free and 5 empty goes to V2.
        /// </summary>
        private void DistributeAvailableMsajedToItemsWithEmpty(List<Msajed> availMsajedList, List<DistItem> itemListWithEmpty, int pWeek) 
        {
            if (availMsajedList.Count < itemListWithEmpty.Count)
            {
                DistributeAvailableMsajedToItemsWithEmpty_V2(availMsajedList, itemListWithEmpty, pWeek);
            }
            else
            {
                DistributeAvailableMsajedToItemsWithEmpty_V1(availMsajedList, itemListWithEmpty, pWeek);
            }
        }

        /// <summary>
        /// Rows with the most empty weeks choose first. Each row takes the last remaining Msajed it
        /// can accept, one not already in its row and not barred this week, and that Msajed is
        /// removed so no two rows get it in the same week. A row that accepts none stays zero.
        /// </summary>
        private void DistributeAvailableMsajedToItemsWithEmpty_V1(List<Msajed> availMsajedList, List<DistItem> itemListWithEmpty, int pWeek) 
        {
            SortItemListByNumOfEmpty_Desc(itemListWithEmpty);

            foreach (DistItem item in itemListWithEmpty)
            {
                Emam em = item.emam;

                for (int j = availMsajedList.Count - 1; j >= 0; j--)
                {
                    Msajed msj = availMsajedList[j];
                    if (CanPutEmamInMsajed_Horizontally_EmamMsajedPrevent(em, msj, pWeek))
                    {
                        PutMsajedIDInDistItem_Week(item, pWeek, msj.id_m);

                        availMsajedList.RemoveAt(j);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Rows are sorted ascending and walked from the end, so those with the most empty weeks
        /// are offered each Msajed first. A row that receives one is removed from the list, so it
        /// gets at most one Msajed for the week.
        /// </summary>
        private void DistributeAvailableMsajedToItemsWithEmpty_V2(List<Msajed> availMsajedList, List<DistItem> itemListWithEmpty, int pWeek)
        {
            SortItemListByNumOfEmpty_Asc(itemListWithEmpty);

            foreach (Msajed msj in availMsajedList)
            {
                bool stop = false;
                for (int j = itemListWithEmpty.Count - 1; j >= 0; j--)
                {
                    DistItem item = itemListWithEmpty[j];
                    Emam em = item.emam;

                    if (CanPutEmamInMsajed_Horizontally_EmamMsajedPrevent(em, msj, pWeek))
                    {
                        PutMsajedIDInDistItem_Week(item, pWeek, msj.id_m);

                        itemListWithEmpty.RemoveAt(j);

                        stop = true;
                        break;
                    }
                }
                
                // When no row can take the Msajed without a repeat, it goes to a row that already
                // holds it in another week, provided it is not barred this week, and that row is
                // flagged with hasRepeat. A Msajed that fits nowhere stays unused.
                if(stop == false)
                {
                    for (int j = itemListWithEmpty.Count - 1; j >= 0; j--)
                    {
                        DistItem item = itemListWithEmpty[j];
                        Emam em = item.emam;

                        if(IsMsajedExistsInRow(em, msj) == true && IsEmamPreventedFromMsajedInWeek(em, msj, pWeek) == false)
                        {
                            PutMsajedIDInDistItem_Week(item, pWeek, msj.id_m);

                            itemListWithEmpty.RemoveAt(j);

                            item.hasRepeat = true;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the Msajed not used in the week by removing one copy per used id; for example,
        /// with ids 4 and 9 used, those two entries are removed and the rest kept. It walks a copy
        /// of msajedList from the end, so fillers, which sit at the end, are met and dropped first.
        /// Each used id is removed from its own list once matched, so it removes one entry only.
        /// </summary>
        private List<Msajed> GetAvailMsajedList(List<int> pDistributedMsajedIDList)
        {
            List<Msajed> Result = new List<Msajed>(msajedList);
            List<int> distMjIDList = new List<int>(pDistributedMsajedIDList);

            for (int i = Result.Count - 1; i >= 0; i--)
            {
                //if all distributed Msajed are Filltered ..... stop 
                if (distMjIDList.Count == 0)
                {
                    // On an empty used list the loop ends at once and the whole copy, fillers
                    // included, is returned.
                    break;
                }

                Msajed mj = Result[i];
                //Fake Msajed ... No need to look for its existance ... remove and continue
                if (mj.id_m == Msajed.PREVENT_DIST_MSAJED_ID || mj.id_m <= Msajed.FAKE_MSAJED_ID)
                {
                    Result.RemoveAt(i);
                    continue;
                }

                bool found = false;

                for (int j = distMjIDList.Count - 1; j >= 0; j--)
                {
                    int msjID2 = distMjIDList[j];
                    //found
                    if (msjID2 == mj.id_m)
                    {
                        distMjIDList.RemoveAt(j);
                        found = true;
                        break;
                    }
                }

                if (found)
                {
                    Result.RemoveAt(i);
                }
            }
            
            return Result;
        }

        /// <summary>
        /// Moves a zero week out of any row that has more than one, into a row that has none, one
        /// pass per call. It repeats while a pass finds such rows, and stops once pCallNumm exceeds
        /// WeeksNum, which caps the number of passes.
        /// </summary>
        private void HandleSpacesInSingleDistItems(int pCallNumm)
        {
            Console.WriteLine("Handling Spaces Stage: " + pCallNumm);
            if (pCallNumm > WeeksNum) { return; }

            bool callAgain = false;

            for(int i = 0; i < distItemList.Count; i++)
            {
                DistItem item = distItemList[i];

                byte spacePos = 0;
                byte spaceNum = 0;
                // The count covers all five week fields, and the position is the last zero week
                // found.
                GetSpacePosFromDistItem(item, out spaceNum, out spacePos);

                if (spaceNum > 1)
                {
                    RemoveSpaceFromItem(item, spacePos);

                    callAgain = true;
                }
            }

            if(callAgain == true)
            {
                HandleSpacesInSingleDistItems(pCallNumm +1);
            }
        }

        /// <summary>
        /// Looks for another row with no zero week whose value in week pSpacePos is not already in
        /// pItem's row. That row's Emam must have no prevent, Msajed-prevent or fixed entries, and
        /// its Mohafada, Mnateka and Fea for that week must match pItem's. The two cells are then
        /// swapped, so pItem gains the value and the other row takes the zero. Only the first such
        /// row is used.
        /// </summary>
        private void RemoveSpaceFromItem(DistItem pItem, byte pSpacePos)
        {
            for (int i = 0; i < distItemList.Count; i++)
            {
                if(distItemList[i] != pItem)
                {
                    DistItem currItem = distItemList[i];

                    byte spacePos = 0;
                    byte spaceNum = 0;
                    GetSpacePosFromDistItem(currItem, out spaceNum, out spacePos);

                    if (spaceNum == 0)
                    {
                        int vl = GetValueToBeSwapedFromDistItem(currItem, pSpacePos);

                        if (vl != pItem.masjedIDInW1 &&
                            vl != pItem.masjedIDInW2 &&
                            vl != pItem.masjedIDInW3 &&
                            vl != pItem.masjedIDInW4 &&
                            vl != pItem.masjedIDInW5
                            )
                        {
                            if (pSpacePos == 1 &&
                                currItem.emam.emamPreventList.Count == 0 &&
                                currItem.emam.emamMasjedPreventList.Count == 0 &&
                                currItem.emam.emamMasjedFixList.Count == 0 &&
                                currItem.m1Mohafada == pItem.m1Mohafada &&
                                currItem.m1Mnateka == pItem.m1Mnateka &&
                                currItem.m1Fea == pItem.m1Fea
                                )
                            {
                                int tempv = pItem.masjedIDInW1;
                                pItem.masjedIDInW1 = currItem.masjedIDInW1;
                                currItem.masjedIDInW1 = tempv;
                                break;
                            }
                            else if (pSpacePos == 2 &&
                                currItem.emam.emamPreventList.Count == 0 &&
                                currItem.emam.emamMasjedPreventList.Count == 0 &&
                                currItem.emam.emamMasjedFixList.Count == 0 &&
                                currItem.m2Mohafada == pItem.m2Mohafada &&
                                currItem.m2Mnateka == pItem.m2Mnateka &&
                                currItem.m2Fea == pItem.m2Fea
                                )
                            {
                                int tempv = pItem.masjedIDInW2;
                                pItem.masjedIDInW2 = currItem.masjedIDInW2;
                                currItem.masjedIDInW2 = tempv;
                                break;
                            }
                            else if (pSpacePos == 3 &&
                                currItem.emam.emamPreventList.Count == 0 &&
                                currItem.emam.emamMasjedPreventList.Count == 0 &&
                                currItem.emam.emamMasjedFixList.Count == 0 &&
                                currItem.m3Mohafada == pItem.m3Mohafada &&
                                currItem.m3Mnateka == pItem.m3Mnateka &&
                                currItem.m3Fea == pItem.m3Fea
                                )
                            {
                                int tempv = pItem.masjedIDInW3;
                                pItem.masjedIDInW3 = currItem.masjedIDInW3;
                                currItem.masjedIDInW3 = tempv;
                                break;
                            }
                            else if (pSpacePos == 4 &&
                                currItem.emam.emamPreventList.Count == 0 &&
                                currItem.emam.emamMasjedPreventList.Count == 0 &&
                                currItem.emam.emamMasjedFixList.Count == 0 &&
                                currItem.m4Mohafada == pItem.m4Mohafada &&
                                currItem.m4Mnateka == pItem.m4Mnateka &&
                                currItem.m4Fea == pItem.m4Fea
                                )
                            {
                                int tempv = pItem.masjedIDInW4;
                                pItem.masjedIDInW4 = currItem.masjedIDInW4;
                                currItem.masjedIDInW4 = tempv;
                                break;
                            }
                            else if (pSpacePos == 5 &&
                                currItem.emam.emamPreventList.Count == 0 &&
                                currItem.emam.emamMasjedPreventList.Count == 0 &&
                                currItem.emam.emamMasjedFixList.Count == 0 &&
                                currItem.m5Mohafada == pItem.m5Mohafada &&
                                currItem.m5Mnateka == pItem.m5Mnateka &&
                                currItem.m5Fea == pItem.m5Fea
                                )
                            {
                                int tempv = pItem.masjedIDInW5;
                                pItem.masjedIDInW5 = currItem.masjedIDInW5;
                                currItem.masjedIDInW5 = tempv;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the value of week pSpacePos. A position of 0 throws, but RemoveSpaceFromItem only
        /// passes positions from rows that had zeros.
        /// </summary>
        private int GetValueToBeSwapedFromDistItem(DistItem pItem, byte pSpacePos)
        {
            if (pSpacePos == 1)
            {
                return pItem.masjedIDInW1;
            }
            else if (pSpacePos == 2)
            {
                return pItem.masjedIDInW2;
            }
            else if (pSpacePos == 3)
            {
                return pItem.masjedIDInW3;
            }
            else if (pSpacePos == 4)
            {
                return pItem.masjedIDInW4;
            }
            else if (pSpacePos == 5)
            {
                return pItem.masjedIDInW5;
            }
            else
            {
                throw new Exception("Invalid Value For SpacePos:" + pSpacePos);
            }
        }

        /// <summary>
        /// Result : ( pSpaceNum ,pSpacePos )
        /// </summary>
        private void GetSpacePosFromDistItem(DistItem pItem, out byte pSpaceNum, out byte pSpacePos)
        {
            // For example, W2 and W4 at zero give a count of 2 and a position of 4; a row with no
            // zeros gives 0 and 0.
            byte count = 0;
            byte vl = 0;
            if (pItem.masjedIDInW1 == 0)
            {
                count++;
                vl = 1;
            }
            if (pItem.masjedIDInW2 == 0)
            {
                count++;
                vl = 2;
            }
            if (pItem.masjedIDInW3 == 0)
            {
                count++;
                vl = 3;
            }
            if (pItem.masjedIDInW4 == 0)
            {
                count++;
                vl = 4;
            }
            if (pItem.masjedIDInW5 == 0)
            {
                count++;
                vl = 5;
            }

            pSpaceNum = count;
            pSpacePos = vl;
        }

        /// <summary>
        /// Returns all five week values in week order, week 5 included whatever WeeksNum is.
        /// </summary>
        private List<int> GetValuesFromDistItem(DistItem pItem)
        {
            List<int> Result = new List<int>(5);

            Result.Add(pItem.masjedIDInW1);
            Result.Add(pItem.masjedIDInW2);
            Result.Add(pItem.masjedIDInW3);
            Result.Add(pItem.masjedIDInW4);
            Result.Add(pItem.masjedIDInW5);

            return Result;
        }

        /// <summary>
        /// Maps id_m to Msajed; built by InitDistList from the list before any fillers are
        /// appended.
        /// </summary>
        public Dictionary<int, Msajed> msajedDict = null;

        /// <summary>
        /// TryGetValue sets the field to null for ids that are not keys, such as fillers, so those
        /// weeks have no object. Only a WeeksNum of 4 or 5 is accepted.
        /// </summary>
        private void FillDistItemListWithMsajedObjectsFromDict()
        {
            if (WeeksNum == 4)
            {
                foreach (DistItem item in distItemList)
                {
                    this.msajedDict.TryGetValue(item.masjedIDInW1, out item.msajed1);
                    this.msajedDict.TryGetValue(item.masjedIDInW2, out item.msajed2);
                    this.msajedDict.TryGetValue(item.masjedIDInW3, out item.msajed3);
                    this.msajedDict.TryGetValue(item.masjedIDInW4, out item.msajed4);
                }
            }
            else if (WeeksNum == 5)
            {
                foreach (DistItem item in distItemList)
                {
                    this.msajedDict.TryGetValue(item.masjedIDInW1, out item.msajed1);
                    this.msajedDict.TryGetValue(item.masjedIDInW2, out item.msajed2);
                    this.msajedDict.TryGetValue(item.masjedIDInW3, out item.msajed3);
                    this.msajedDict.TryGetValue(item.masjedIDInW4, out item.msajed4);
                    this.msajedDict.TryGetValue(item.masjedIDInW5, out item.msajed5);
                }
            }
            else
            {
                throw new Exception("WeeksNum Value : " + WeeksNum + " Is Not Valid.");
            }
        }

        /// <summary>
        /// Another row-major recursive filler that moves between cells with GetNextValue. An empty
        /// cell gets the blocked mark if the Emam is blocked that week, a 0 if the Emam has no
        /// candidates, and otherwise the first candidate not yet used in that week's column. Unlike
        /// TryDistributeBySudoKo, it checks only the column, not the rest of the row. Nonzero cells
        /// are stepped over.
        /// </summary>
        public bool TryDistribute(int rowIndex, int week)
        {
            if (IsStop) { return true; }

            DistItem item = distItemList[rowIndex];
            Emam em = item.emam;

            Console.WriteLine(rowIndex + " Week: " + week);

            int msjID = GetMsajedIDFromDistItem_Week(item, week);

            if (msjID == 0 && msjID != Msajed.PREVENT_DIST_MSAJED_ID)
            {
                if (em.IsEmamPreventedInTime(Month, week) == true)
                {
                    PutMsajedIDInDistItem_Week(item, week, Msajed.PREVENT_DIST_MSAJED_ID);

                    // True when a later cell exists, either in a later row or further along the
                    // last row.
                    if (rowIndex < (distItemList.Count - 1) || (rowIndex == (distItemList.Count - 1) && week < this.WeeksNum))
                    {
                        int nextRowIndex = 0;
                        int nextWeek = 0;

                        this.GetNextValue(rowIndex, week, ref nextRowIndex, ref nextWeek);

                        return this.TryDistribute(nextRowIndex, nextWeek);
                    }
                    else
                    {
                        return true;
                    }
                }

                List<Msajed> full_len_list = GetMsajedListForNormalEmam(em, week);

                if (full_len_list.Count == 0)
                {
                    // _____ No Msajed can be assigned to This Emam
                    PutMsajedIDInDistItem_Week(item, week, 0);

                    if (rowIndex < (distItemList.Count - 1) || (rowIndex == (distItemList.Count - 1) && week < this.WeeksNum))
                    {
                        int nextRowIndex = 0;
                        int nextWeek = 0;

                        this.GetNextValue(rowIndex, week, ref nextRowIndex, ref nextWeek);

                        return this.TryDistribute(nextRowIndex, nextWeek);
                    }
                    else
                    {
                        return true;
                    }
                }

                foreach (Msajed msj in full_len_list)
                {
                    if (IsMsajedValidInWeek_Vertically(msj.id_m, week))
                    {
                        PutMsajedIDInDistItem_Week(item, week, msj.id_m);

                        //Go to the next value...
                        if (rowIndex < (distItemList.Count - 1) || (rowIndex == (distItemList.Count - 1) && week < this.WeeksNum))
                        {
                            int nextRowIndex = 0;
                            int nextWeek = 0;

                            this.GetNextValue(rowIndex, week, ref nextRowIndex, ref nextWeek);

                            bool YesItsOK2 = this.TryDistribute(nextRowIndex, nextWeek);
                            if (YesItsOK2 == true)
                            {
                                return true;
                            }
                            else
                            {
                                RemoveMsajedIDFromDistItem_Week(item, week, msj.id_m);
                            }
                        }
                        else
                        {
                            return true;
                        }
                    }
                }
                return true;
            }

            //Jumpt If currently Value is Distributed
            if (rowIndex < (distItemList.Count - 1) || (rowIndex == (distItemList.Count - 1) && week < this.WeeksNum))
            {
                int nextRowIndex = 0;
                int nextWeek = 0;

                this.GetNextValue(rowIndex, week, ref nextRowIndex, ref nextWeek);

                return this.TryDistribute(nextRowIndex, nextWeek);
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Scans every row's field for pWeek and returns false on the first match; a week outside 1
        /// to 5 throws.
        /// </summary>
        private bool IsMsajedValidInWeek_Vertically(int pMsajedID, int pWeek)
        {
            if (pWeek == 1)
            {
                foreach (DistItem item in distItemList)
                {
                    if (item.masjedIDInW1 == pMsajedID)
                    {
                        return false;
                    }
                }
            }
            else if (pWeek == 2)
            {
                foreach (DistItem item in distItemList)
                {
                    if (item.masjedIDInW2 == pMsajedID)
                    {
                        return false;
                    }
                }
            }
            else if (pWeek == 3)
            {
                foreach (DistItem item in distItemList)
                {
                    if (item.masjedIDInW3 == pMsajedID)
                    {
                        return false;
                    }
                }
            }
            else if (pWeek == 4)
            {
                foreach (DistItem item in distItemList)
                {
                    if (item.masjedIDInW4 == pMsajedID)
                    {
                        return false;
                    }
                }
            }
            else if (pWeek == 5)
            {
                foreach (DistItem item in distItemList)
                {
                    if (item.masjedIDInW5 == pMsajedID)
                    {
                        return false;
                    }
                }
            }
            else
            {
                throw new Exception("week Value : " + pWeek + " Is Not Valid.");
            }
            return true;
        }

        /// <summary>
        /// Clears the cell only when it holds pMsajedID; any other value, like a week outside 1 to
        /// 5, ends in the exception.
        /// </summary>
        private void RemoveMsajedIDFromDistItem_Week(DistItem pDistItem, int pWeek, int pMsajedID)
        {
            if (pWeek == 1 && pDistItem.masjedIDInW1 == pMsajedID)
            {
                pDistItem.masjedIDInW1 = 0;
            }
            else if (pWeek == 2 && pDistItem.masjedIDInW2 == pMsajedID)
            {
                pDistItem.masjedIDInW2 = 0;
            }
            else if (pWeek == 3 && pDistItem.masjedIDInW3 == pMsajedID)
            {
                pDistItem.masjedIDInW3 = 0;
            }
            else if (pWeek == 4 && pDistItem.masjedIDInW4 == pMsajedID)
            {
                pDistItem.masjedIDInW4 = 0;
            }
            else if (pWeek == 5 && pDistItem.masjedIDInW5 == pMsajedID)
            {
                pDistItem.masjedIDInW5 = 0;
            }
            else
            {
                throw new Exception("week Value " + pWeek + " Is not Valid.");
            }
        }

        /// <summary>
        /// Row-major step: with 4 weeks, (2,2) gives (2,3) and (2,4) gives (3,1). At the last cell
        /// neither ref is set, so callers first check that a next cell exists.
        /// </summary>
        public void GetNextValue(int rowIndex, int week, ref int pNexRowIndex, ref int pNextWeek)
        {
            if (week < WeeksNum)
            {
                pNextWeek = week + 1;
                pNexRowIndex = rowIndex;
            }
            else
            {
                if (rowIndex < distItemList.Count - 1)
                {
                    pNextWeek = 1;
                    pNexRowIndex = rowIndex + 1;
                }
            }
        }

        /// <summary>
        /// Overwrites whatever the week held; the same writer serves fixed entries, blocked marks,
        /// search results and refills, and a week outside 1 to 5 throws.
        /// </summary>
        private void PutMsajedIDInDistItem_Week(DistItem pDistItem, int pWeek, int pMsajedID)
        {
            if (pWeek == 1)
            {
                pDistItem.masjedIDInW1 = pMsajedID;
            }
            else if (pWeek == 2)
            {
                pDistItem.masjedIDInW2 = pMsajedID;
            }
            else if (pWeek == 3)
            {
                pDistItem.masjedIDInW3 = pMsajedID;
            }
            else if (pWeek == 4)
            {
                pDistItem.masjedIDInW4 = pMsajedID;
            }
            else if (pWeek == 5)
            {
                pDistItem.masjedIDInW5 = pMsajedID;
            }
            else
            {
                throw new Exception("week Value " + pWeek + " Is not Valid.");
            }
        }

        /// <summary>
        /// Returns the first entry in the week-filtered list whose id resolves in msajedDict, or
        /// null when none do.
        /// </summary>
        private Msajed GetMsajedForFixedEmam(Emam em)
        {
            foreach (EmamMasjedFix em1 in em.filteredEmamMasjedFixList)
            {
                Msajed mj = GetMsajedByID(em1.MasjedID);
                if (mj != null)
                {
                    return mj;
                }
            }
            return null;
        }

        /// <summary>
        /// Indexes the Emam's per-week array with week minus one, so week 1 reads slot 0; the lists
        /// are those built in FillDistItemsByAvaiableMsajedList.
        /// </summary>
        private List<Msajed> GetMsajedListForNormalEmam(Emam pEmam, int pWeek)
        {
            return pEmam.availableMsajedList_arr[pWeek - 1];
        }

        /// <summary>
        /// Drops from pMsajedList each entry whose id matches one of the row's weeks 1 to 4,
        /// walking from the end so removals do not shift unchecked entries, and stops after four
        /// removals. Week 5 is not compared.
        /// </summary>
        private void FilterMsajedListBasedOnPrevWeeks(List<Msajed> pMsajedList, DistItem item)
        {
            Byte count = 0;
            for (int j = pMsajedList.Count - 1; j >= 0; j--)
            {
                Msajed msj = pMsajedList[j];
                if (msj.id_m == item.masjedIDInW1 ||
                    msj.id_m == item.masjedIDInW2 ||
                    msj.id_m == item.masjedIDInW3 ||
                    msj.id_m == item.masjedIDInW4)
                {
                    pMsajedList.RemoveAt(j);

                    count++;
                    if(count == 4)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Accepts a Msajed for an Emam only if the Emam's row holds it in no week and no prevent
        /// entry bars it in pWeek.
        /// </summary>
        private bool CanPutEmamInMsajed_Horizontally_EmamMsajedPrevent(Emam pEmam, Msajed pMsajed, int pWeek)
        {
            if(IsMsajedExistsInRow(pEmam, pMsajed) == true)
            {
                return false;
            }

            if(IsEmamPreventedFromMsajedInWeek(pEmam, pMsajed, pWeek) == true)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the Emam's own row through em.distItem across all five weeks, so InitDistList must
        /// have linked them.
        /// </summary>
        private bool IsMsajedExistsInRow(Emam pEmam, Msajed pMsajed)
        {
            if (pEmam.distItem.masjedIDInW1 == pMsajed.id_m ||
                pEmam.distItem.masjedIDInW2 == pMsajed.id_m ||
                pEmam.distItem.masjedIDInW3 == pMsajed.id_m ||
                pEmam.distItem.masjedIDInW4 == pMsajed.id_m ||
                pEmam.distItem.masjedIDInW5 == pMsajed.id_m)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// An entry bars the Msajed when it covers the whole year, the whole of Month, or Month
        /// with the flag for pWeek set. For example, MonthID equal to Month with only Week3 set
        /// bars week 3 and leaves the other weeks open. A null list bars nothing.
        /// </summary>
        private bool IsEmamPreventedFromMsajedInWeek(Emam pEmam, Msajed pMsajed, int pWeek)
        {
            if(pEmam.emamMasjedPreventList != null)
            {
                foreach (EmamMasjedPrevent item in pEmam.emamMasjedPreventList)
                {
                    if (item.MasjedID == pMsajed.id_m)
                    {
                        //All Year
                        //Or At Current Month
                        //Or At Current Month and Current week

                        if (
                            (item.IsAllYear == true)
                            ||
                            (item.IsAllMonth == true && item.MonthID == Month)
                            ||
                            (item.MonthID == Month && item.Week1 == true && pWeek == 1) ||
                            (item.MonthID == Month && item.Week2 == true && pWeek == 2) ||
                            (item.MonthID == Month && item.Week3 == true && pWeek == 3) ||
                            (item.MonthID == Month && item.Week4 == true && pWeek == 4) ||
                            (item.MonthID == Month && item.Week5 == true && pWeek == 5)
                            )
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the cell for pWeek unchanged, so zero, blocked marks, -100 and filler ids come
        /// back as stored; a week outside 1 to 5 throws.
        /// </summary>
        private int GetMsajedIDFromDistItem_Week(DistItem pDistItem, int pWeek)
        {
            if (pWeek == 1)
            {
                return pDistItem.masjedIDInW1;
            }
            else if (pWeek == 2)
            {
                return pDistItem.masjedIDInW2;
            }
            else if (pWeek == 3)
            {
                return pDistItem.masjedIDInW3;
            }
            else if (pWeek == 4)
            {
                return pDistItem.masjedIDInW4;
            }
            else if (pWeek == 5)
            {
                return pDistItem.masjedIDInW5;
            }
            else
            {
                throw new Exception("week Value " + pWeek + " Is not Valid.");
            }
        }
    }
}
