/*
 * Builds a monthly timetable that gives each Emam one Msajed id per week, held as a grid of
 * DistItem rows, one per Emam, by WeeksNum week columns. Run shuffles both input lists, marks the
 * weeks each Emam is barred, pads the Msajed list with fake entries when Emams outnumber Msajed,
 * and places fixed assignments. It then fills the rest with a recursive backtracking search that
 * uses each Msajed at most once per week and at most once per row. If that search does not finish,
 * the deepest partial grid it stored is restored. Leftover Msajed then fill gaps, and cells are
 * swapped between rows to even out gap counts, before rows are sorted by emamID and linked to
 * their Msajed objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mosques
{
    /// <summary>
    /// Holds the inputs, the grid and the search state for one distribution; Run reads emamList,
    /// msajedList, Month and WeeksNum, so these must be set before it is called.
    /// </summary>
    public class MainDist
    {
        /// <summary>
        /// Result of the search in the last Run: True when every cell was filled, otherwise False
        /// or Stop, in which case the grid is the restored best copy after the gap-filling passes.
        /// </summary>
        public SudokoRetType IsOk = SudokoRetType.False;

        public string error = string.Empty;

        private CryptoRandom rand = new CryptoRandom();

        /// <summary>
        /// When set, swaps between rows require equal mhfdID and equal mntkID, and the flag is also
        /// passed to the Emam candidate lookup.
        /// </summary>
        public bool IsRestrictMohafadat;

        /// <summary>
        /// When set, swaps between rows require equal fea_e, and the flag is also passed to the
        /// Emam candidate lookup.
        /// </summary>
        public bool IsRestrictFea;

        /// <summary>
        /// Month id compared against MonthID in prevent entries and passed to the Emam time and
        /// candidate checks.
        /// </summary>
        public int Month;

        public List<Emam> emamList;

        /// <summary>
        /// Run shuffles this list in place and appends fake entries to it, so after Run it can be
        /// longer than the input.
        /// </summary>
        public List<Msajed> msajedList;

        /// <summary>
        /// One row per Emam; the search reads a row by column and treats column c as week c + 1.
        /// </summary>
        public List<DistItem> distItemList;

        /// <summary>
        /// Number of week columns; the final Msajed lookup accepts only 4 or 5, and week 5 is
        /// counted as a gap only when this is 5.
        /// </summary>
        public int WeeksNum;

        /// <summary>
        /// Emams with at least one fix entry, rebuilt on each RunForFixed call.
        /// </summary>
        private List<Emam> fixedEmamList;

        private List<Emam> preventedEmamList;

        /// <summary>
        /// The fixed Emams that have a fix entry for the week being processed; rebuilt for each
        /// week and sorted in place.
        /// </summary>
        private List<Emam> fixedEmamListByWeek;

        private List<Emam> preventedEmamListByWeek;

        /// <summary>
        /// Maps id_m to Msajed; it is built in InitDistList before Run appends fake entries, so
        /// fake ids are not keys in it.
        /// </summary>
        public Dictionary<int, Msajed> msajedDict;

        /// <summary>
        /// Checked on entry to each search call; once true, the backtracking search returns Stop
        /// all the way up and Run restores the best grid.
        /// </summary>
        public bool IsStop;

        /// <summary>
        /// rows and cols are set from distItemList.Count and WeeksNum just before the search
        /// starts.
        /// </summary>
        public int rows;

        public int cols;
        /// <summary>
        /// Copy of the grid at the deepest cell reached; seeded before the search and copied back
        /// by RestoreBestSolution when the search does not return True.
        /// </summary>
        private int[,] best_sol_arr;
        /// <summary>
        /// Deepest cell reached in row-major order; starting at -1 makes the first search call
        /// count as new progress.
        /// </summary>
        public int bestRow = -1;
        public int bestCol = -1;
        /// <summary>
        /// Per-week number of fake ids the search may still place; allocated only when Emams
        /// outnumber Msajed, decremented when a fake is placed and restored when it is undone.
        /// </summary>
        private int[] num_of_allowed_fake_per_col_arr;
        /// <summary>
        /// Smallest per-week count of prevent-marked cells; it lowers the number of fake entries
        /// created, since a prevent-marked cell needs no Msajed.
        /// </summary>
        private int minPreventCountPerCol = int.MaxValue;
        /// <summary>
        /// Per-week count of cells holding PREVENT_DIST_MSAJED_ID, filled by
        /// FillDistItemsByPreventEmams.
        /// </summary>
        private int[] prevent_count_arr;
        /// <summary>
        /// Per-week pool of Msajed still unused in that week, indexed by week - 1; the fixed pass
        /// and the search remove entries as they place them, and the search adds them back on undo.
        /// </summary>
        private List<Msajed>[] avail_msajed_list_arr;
        /// <summary>
        /// Search result: True means the last row was passed, False means no candidate fitted from
        /// this cell on, Stop means IsStop was seen.
        /// </summary>
        public enum SudokoRetType : byte
        {
            True = 0,
            False = 1,
            Stop = 2,
        }

        /// <summary>
        /// Row and column pair that holds the anchor position of the search.
        /// </summary>
        public class Cell
        {
            public int Row;
            public int Col;
            public Cell(int pRow, int pCol)
            {
                Row = pRow;
                Col = pCol;
            }
        }

        /// <summary>
        /// Earliest cell the search has moved back to since progress was last stored;
        /// StoreBestSolution copies rows from this row down.
        /// </summary>
        private Cell anchor = new Cell(0, 0);

        /// <summary>
        /// For each week, takes the Emams with a Msajed-prevent entry active that week and, when
        /// the Emam is not barred that week and the candidate lookup gives one or two Msajed,
        /// writes the first into that week's cell. It reads avail_msajed_list_arr, so the pools
        /// must be built first, and it does not remove the placed Msajed from the pool.
        /// </summary>
        public void RunForPrevented()
        {
            preventedEmamList = GetEmamListWithPrevented();
            for (int w = 1; w <= WeeksNum; w++)
            {
                preventedEmamListByWeek = FilterPreventedEmamListByWeek(w);
                for (int i = preventedEmamListByWeek.Count - 1; i >= 0; i--)
                {
                    Emam em = preventedEmamListByWeek[i];
                    if (!em.IsEmamPreventedInTime(Month, w))
                    {
                        var msList = GetMsajedListForNormalEmam(em, w);
                        // With no candidate or with more than two, the cell is left for later
                        // passes.
                        if (msList.Count == 1 || msList.Count == 2)
                        {
                            PutMsajedIDInDistItem_Week(em.distItem, w, msList[0].id_m);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Places each fixed Emam in its fixed Msajed week by week before the search and removes
        /// that Msajed from the week's pool, so the search skips the now nonzero cell and cannot
        /// reuse the Msajed in that column.
        /// </summary>
        public void RunForFixed()
        {
            fixedEmamList = GetEmamListWithFixed();
            for (int w = 1; w <= WeeksNum; w++)
            {
                fixedEmamListByWeek = FilterFixedEmamListByWeek(w);
                // The list is sorted by descending fixPriority and then walked from the end, so
                // preachers with the lowest fixPriority, the highest priority, are placed first.
                SortFixedEmamListByFixPriority_ReverseOrder();
                for (int i = fixedEmamListByWeek.Count - 1; i >= 0; i--)
                {
                    Emam em = fixedEmamListByWeek[i];
                    Msajed ms = GetMsajedForFixedEmam(em);
                    // A place that a preacher placed earlier already took this week is no longer
                    // in the pool, and this preacher is left to the search.
                    if (ms != null && avail_msajed_list_arr[w - 1].Contains(ms))
                    {
                        PutMsajedIDInDistItem_Week(em.distItem, w, ms.id_m);
                        avail_msajed_list_arr[w - 1].Remove(ms);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps Emams whose Msajed-prevent list, filtered for this month and week, is not empty;
        /// the filtered list is stored on each Emam, so it reflects the last week passed here.
        /// </summary>
        private List<Emam> FilterPreventedEmamListByWeek(int pWeek)
        {
            List<Emam> res = new List<Emam>();
            foreach (Emam em in preventedEmamList)
            {
                em.Fill_FilteredEmamMasjedPreventList(Month, pWeek);
                if (em.filteredEmamMasjedPreventList.Count != 0)
                {
                    res.Add(em);
                }
            }
            return res;
        }

        /// <summary>
        /// Keeps Emams whose fix list, filtered for this month and week, is not empty, and computes
        /// fixPriority only for those, ready for the sort that follows.
        /// </summary>
        private List<Emam> FilterFixedEmamListByWeek(int pWeek)
        {
            List<Emam> res = new List<Emam>();
            foreach (Emam em in fixedEmamList)
            {
                em.Fill_FilteredEmamMasjedFixList(Month, pWeek);
                if (em.filteredEmamMasjedFixList.Count != 0)
                {
                    em.FillFixPiority();
                    res.Add(em);
                }
            }
            return res;
        }

        /// <summary>
        /// Emams with at least one Msajed-prevent entry, in emamList order.
        /// </summary>
        private List<Emam> GetEmamListWithPrevented()
        {
            List<Emam> res = new List<Emam>();
            foreach (Emam em in this.emamList)
            {
                if (em.emamMasjedPreventList.Count > 0)
                {
                    res.Add(em);
                }
            }
            return res;
        }

        /// <summary>
        /// Emams with at least one fix entry, in emamList order.
        /// </summary>
        private List<Emam> GetEmamListWithFixed()
        {
            List<Emam> res = new List<Emam>();
            foreach (Emam em in this.emamList)
            {
                if (em.emamMasjedFixList.Count > 0)
                {
                    res.Add(em);
                }
            }
            return res;
        }

        /// <summary>
        /// Bubble sort in place, descending by Mohafada_Fea_Value; equal values keep their order
        /// because only strictly smaller neighbours are swapped.
        /// </summary>
        public static void SortMsajedListByMohafada_Fea_Value(List<Msajed> list)
        {
            for (bool swap = true; swap; )
            {
                swap = false;
                for (var i = 0; i < list.Count - 1; i++)
                {
                    if (list[i].Mohafada_Fea_Value < list[i + 1].Mohafada_Fea_Value)
                    {
                        var tmp = list[i];
                        list[i] = list[i + 1];
                        list[i + 1] = tmp;
                        swap = true;
                    }
                }
            }
        }

        /// <summary>
        /// Bubble sort ascending by emamID for display; equal ids keep their order.
        /// </summary>
        public void SortDistItemListForViewByEmamID()
        {
            bool swap;
            do
            {
                swap = false;
                for (var i = 0; i < distItemList.Count - 1; i++)
                {
                    if (distItemList[i].emamID > distItemList[i + 1].emamID)
                    {
                        var temp = distItemList[i];
                        distItemList[i] = distItemList[i + 1];
                        distItemList[i + 1] = temp;
                        swap = true;
                    }
                }
            } while (swap);
        }

        /// <summary>
        /// Ascending by emamName using string.CompareTo, which compares by the current culture.
        /// </summary>
        public void SortDistItemListForViewByEmamName()
        {
            for (bool swap = true; swap; )
            {
                swap = false;
                for (var i = 0; i < distItemList.Count - 1; i++)
                {
                    if (distItemList[i].emamName.CompareTo(distItemList[i + 1].emamName) > 0)
                    {
                        var temp = distItemList[i];
                        distItemList[i] = distItemList[i + 1];
                        distItemList[i + 1] = temp;
                        swap = true;
                    }
                }
            }
        }

        /// <summary>
        /// Descending by the stored numOfEmpty, which is not recalculated here.
        /// </summary>
        public void SortDistItemListForViewByEmpty()
        {
            for (bool swap = true; swap; )
            {
                swap = false;
                for (var i = 0; i < distItemList.Count - 1; i++)
                {
                    if (distItemList[i].numOfEmpty < distItemList[i + 1].numOfEmpty)
                    {
                        var temp = distItemList[i];
                        distItemList[i] = distItemList[i + 1];
                        distItemList[i + 1] = temp;
                        swap = true;
                    }
                }
            }
        }

        /// <summary>
        /// Puts rows whose Emam has the most Msajed-prevent entries first, so the search meets the
        /// most restricted rows first.
        /// </summary>
        private void SortDistItemListBy_MasajedPrevent_Count()
        {
            for (bool swap = true; swap; )
            {
                swap = false;
                for (var i = 0; i < distItemList.Count - 1; i++)
                {
                    if (distItemList[i].emam.emamMasjedPreventList.Count < distItemList[i + 1].emam.emamMasjedPreventList.Count)
                    {
                        var temp = distItemList[i];
                        distItemList[i] = distItemList[i + 1];
                        distItemList[i + 1] = temp;
                        swap = true;
                    }
                }
            }
        }

        /// <summary>
        /// Only swaps neighbours that both have no Msajed-prevent entries. After the previous sort
        /// those rows form the tail, so this orders the tail ascending by emamPreventList count and
        /// leaves the rows above it as they were; tail counts 3, 1, 2 become 1, 2, 3.
        /// </summary>
        private void SortDistItemListBy_EmamPrevent_ZeroMsjedPrevent_ReversOrder()
        {
            for (bool swap = true; swap; )
            {
                swap = false;
                for (var i = 0; i < distItemList.Count - 1; i++)
                {
                    if (distItemList[i].emam.emamMasjedPreventList.Count == 0 &&
                        distItemList[i + 1].emam.emamMasjedPreventList.Count == 0 &&
                        distItemList[i].emam.emamPreventList.Count > distItemList[i + 1].emam.emamPreventList.Count)
                    {
                        var temp = distItemList[i];
                        distItemList[i] = distItemList[i + 1];
                        distItemList[i + 1] = temp;
                        swap = true;
                    }
                }
            }
        }

        /// <summary>
        /// Sorts descending by fixPriority; RunForFixed then walks the result from the end.
        /// </summary>
        private void SortFixedEmamListByFixPriority_ReverseOrder()
        {
            for (bool swap = true; swap; )
            {
                swap = false;
                for (var i = 0; i < fixedEmamListByWeek.Count - 1; i++)
                {
                    if (fixedEmamListByWeek[i].fixPriority < fixedEmamListByWeek[i + 1].fixPriority)
                    {
                        var temp = fixedEmamListByWeek[i];
                        fixedEmamListByWeek[i] = fixedEmamListByWeek[i + 1];
                        fixedEmamListByWeek[i + 1] = temp;
                        swap = true;
                    }
                }
            }
        }

        /// <summary>
        /// Recalculates numOfEmpty for each item, then bubble-sorts descending, so rows with the
        /// most gaps come first.
        /// </summary>
        private void SortItemListByNumOfEmpty_Desc(List<DistItem> pList)
        {
            foreach (DistItem item in pList)
            {
                CalcNumOfEmpty(item);
            }
            for (bool swap = true; swap; )
            {
                swap = false;
                for (var i = 0; i < pList.Count - 1; i++)
                {
                    if (pList[i].numOfEmpty < pList[i + 1].numOfEmpty)
                    {
                        var temp = pList[i];
                        pList[i] = pList[i + 1];
                        pList[i + 1] = temp;
                        swap = true;
                    }
                }
            }
        }

        /// <summary>
        /// Recalculates numOfEmpty, then sorts ascending; the caller walks the result from the end
        /// to reach the rows with the most gaps first.
        /// </summary>
        private void SortItemListByNumOfEmpty_Asc(List<DistItem> pList)
        {
            foreach (DistItem item in pList)
            {
                CalcNumOfEmpty(item);
            }
            for (bool swap = true; swap; )
            {
                swap = false;
                for (var i = 0; i < pList.Count - 1; i++)
                {
                    if (pList[i].numOfEmpty > pList[i + 1].numOfEmpty)
                    {
                        var temp = pList[i];
                        pList[i] = pList[i + 1];
                        pList[i + 1] = temp;
                        swap = true;
                    }
                }
            }
        }

        /// <summary>
        /// Counts cells holding zero or less in weeks 1 to 4, plus week 5 only when WeeksNum is 5,
        /// and stores the total in numOfEmpty; cells 14, 0, 9, 0 with four weeks give 2.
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
            if (WeeksNum == 5)
            {
                if (pItem.masjedIDInW5 <= 0)
                {
                    count++;
                }
            }
            pItem.numOfEmpty = count;
        }

        /// <summary>
        /// Bubble sort ascending by emamID, used at the end of Run.
        /// </summary>
        private void SortDistItemListByEmamID()
        {
            bool swap;
            do
            {
                swap = false;
                for (var i = 0; i < distItemList.Count - 1; i++)
                {
                    if (distItemList[i].emamID > distItemList[i + 1].emamID)
                    {
                        var temp = distItemList[i];
                        distItemList[i] = distItemList[i + 1];
                        distItemList[i + 1] = temp;
                        swap = true;
                    }
                }
            } while (swap);
        }

        /// <summary>
        /// Resolves each filtered fix entry's MasjedID to its Msajed, or to null when msajedDict
        /// lacks it; fixedEmamList and the filtered lists must be built first.
        /// </summary>
        private void LinkFixedEmamWithMasjed()
        {
            foreach (Emam em in fixedEmamList)
            {
                foreach (var efm in em.filteredEmamMasjedFixList)
                {
                    efm.msajedRef = this.GetMsajedByID(efm.MasjedID);
                }
            }
        }

        /// <summary>
        /// Walks n down from the last index and swaps item n with item k drawn by rand.Next(n + 1);
        /// lists of zero or one item are left as they are.
        /// </summary>
        private void ShuffleEmamList(List<Emam> pList)
        {
            var rand = new CryptoRandom();
            var n = pList.Count;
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
        /// Same shuffle applied to the grid rows, which changes which rows the later passes meet
        /// first.
        /// </summary>
        private void ShuffleDistItemList()
        {
            Console.WriteLine("Shuffle Rows ....");
            var rand = new CryptoRandom();
            var n = distItemList.Count;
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
        /// Same shuffle applied to a Msajed list in place.
        /// </summary>
        private void ShuffleMsajedList(List<Msajed> pMsajedList)
        {
            var rand = new CryptoRandom();
            var n = pMsajedList.Count;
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
        /// Returns null when the id is not a key in msajedDict.
        /// </summary>
        private Msajed GetMsajedByID(int pID)
        {
            Msajed res = null;
            this.msajedDict.TryGetValue(pID, out res);
            return res;
        }

        /// <summary>
        /// Creates one DistItem per Emam, linked both ways through emam and distItem, in emamList's
        /// current order, and indexes msajedList by id_m; Dictionary.Add throws on a repeated id_m.
        /// </summary>
        public void InitDistList()
        {
            this.distItemList = new List<DistItem>(emamList.Count);
            foreach (Emam em in this.emamList)
            {
                DistItem item = new DistItem();
                item.emamID = em.id_e;
                item.emam = em;
                em.distItem = item;
                this.distItemList.Add(item);
            }
            this.msajedDict = new Dictionary<int, Msajed>(msajedList.Count);
            foreach (Msajed m in msajedList)
            {
                this.msajedDict.Add(m.id_m, m);
            }
        }

        /// <summary>
        /// A Msajed id may go in a cell only if it is not already anywhere in that row, and a fake
        /// id only while the column still has fake allowance left. Repeats within a column are kept
        /// out by removing used entries from the week's pool.
        /// </summary>
        private bool isValid(int pMsajedID, int row, int column)
        {
            if (pMsajedID <= Msajed.FAKE_MSAJED_ID)
            {
                if (this.num_of_allowed_fake_per_col_arr[column] <= 0)
                {
                    return false;
                }
            }

            var c = 0;
            for (c = 0; c < this.cols; c++)
            {
                if (distItemList[row][c] == pMsajedID)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Recursive backtracking over cells in row-major order, one call per cell. A nonzero cell
        /// is passed over unchanged. An empty cell tries each candidate from that week's pool that
        /// passes isValid: it assigns it, removes it from the pool, spends fake allowance if
        /// needed, recurses to the next cell, and undoes all three if that fails. Before this it
        /// records progress, storing the grid when a call reaches a deeper cell than any before.
        /// Recursion depth grows with the number of cells.
        /// </summary>
        public SudokoRetType TryDistributeBySudoKo(int row, int column)
        {
            if (this.IsStop)
            {
                return SudokoRetType.Stop;
            }

            // Passing the last row means every cell has a value.
            if (this.rows == row)
            {
                return SudokoRetType.True;
            }

            // Moving back before the anchor means earlier cells may change, so the anchor follows
            // the search back.
            if (this.IsPointPreceed(row, column, anchor.Row, anchor.Col))
            {
                if (column == 0)
                {
                    Console.WriteLine(anchor.Row + " / " + rows + "  <<<---");
                }
                anchor.Row = row;
                anchor.Col = column;
            }
            bool storeNeeded = false;
            // A new deepest cell stores the grid; with bestRow 5 and bestCol 3, a call at (5, 2)
            // stores nothing, while one at (5, 4) or (6, 0) does.
            if (row > this.bestRow)
            {
                this.bestRow = row;
                this.bestCol = column;
                storeNeeded = true;
                Console.WriteLine(row + " / " + rows + "  --->>>");
                
            }
            else if (row == this.bestRow && column > this.bestCol)
            {
                this.bestCol = column;
                storeNeeded = true;
            }
            if (storeNeeded)
            {
                StoreBestSolution();
                anchor.Row = bestRow;
                anchor.Col = bestCol;
            }

            // A nonzero cell was set before the search, by a prevent mark or a fixed placement,
            // and is never changed here, so if the rest fails there is nothing else to try at this
            // cell.
            if (distItemList[row][column] != 0)
            {
                // After the last column the next cell is column 0 of the next row.
                if (column == this.cols - 1)
                {
                    var sudokoRet = this.TryDistributeBySudoKo(row + 1, 0);
                    if (sudokoRet == SudokoRetType.True || sudokoRet == SudokoRetType.Stop)
                    {
                        return sudokoRet;
                    }
                }
                else
                {
                    var sudokoRet = this.TryDistributeBySudoKo(row, column + 1);
                    if (sudokoRet == SudokoRetType.True || sudokoRet == SudokoRetType.Stop)
                    {
                        return sudokoRet;
                    }
                }
                return SudokoRetType.False;
            }

            var distItem = distItemList[row];
            var em = distItem.emam;
            int week = column + 1;
            // Candidates come from this week's pool through the Emam lookup, using Month and the
            // restriction flags.
            List<Msajed> list = GetMsajedListForNormalEmam(em, week);
            foreach (Msajed m in list)
            {
                if (isValid(m.id_m, row, column))
                {
                    // Assign, take the Msajed out of this week's pool and, for a fake id, spend
                    // one unit of the column's allowance; each step is reversed below if the
                    // deeper search fails.
                    distItemList[row][column] = m.id_m;
                    avail_msajed_list_arr[column].Remove(m);
                    if(m.id_m <= Msajed.FAKE_MSAJED_ID)
                    {
                        num_of_allowed_fake_per_col_arr[column]--;
                    }
                    if (column == this.cols - 1)
                    {
                        var sudokoRet = this.TryDistributeBySudoKo(row + 1, 0);
                        if (sudokoRet == SudokoRetType.True || sudokoRet == SudokoRetType.Stop)
                        {
                            return sudokoRet;
                        }
                        else
                        {
                            // Undo before the next candidate, so the pool and the allowance match
                            // the grid again.
                            distItemList[row][column] = 0;
                            avail_msajed_list_arr[column].Add(m);
                            if (m.id_m <= Msajed.FAKE_MSAJED_ID)
                            {
                                num_of_allowed_fake_per_col_arr[column]++;
                            }
                        }
                    }
                    else
                    {
                        var sudokoRet = this.TryDistributeBySudoKo(row, column + 1);
                        if (sudokoRet == SudokoRetType.True || sudokoRet == SudokoRetType.Stop)
                        {
                            return sudokoRet;
                        }
                        else
                        {
                            distItemList[row][column] = 0;
                            avail_msajed_list_arr[column].Add(m);
                            if (m.id_m <= Msajed.FAKE_MSAJED_ID)
                            {
                                num_of_allowed_fake_per_col_arr[column]++;
                            }
                        }
                    }

                }
            }
            // No candidate led to a full grid: the cell is left at 0 and the caller tries its own
            // next candidate.
            return SudokoRetType.False;
        }

        /// <summary>
        /// True when (pRow1, pCol1) comes strictly before (pRow2, pCol2) in row-major order; equal
        /// points give false.
        /// </summary>
        private bool IsPointPreceed(int pRow1, int pCol1, int pRow2, int pCol2)
        {
            if(pRow1 < pRow2)
            {
                return true;
            }
            if(pRow1 == pRow2 && pCol1 < pCol2)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Seeds the best copy with the grid as it stands before the search, including prevent
        /// marks and fixed placements, so a restore keeps them.
        /// </summary>
        private void InitializeBestSolutionFromDistItems()
        {
            best_sol_arr = new int[rows, cols];
            for (int row = 0; row < rows; row++)
            {
                for(int col = 0; col < cols; col++)
                {
                    best_sol_arr[row, col] = distItemList[row][col];
                }
            }
        }

        /// <summary>
        /// Copies only the rows from the anchor row through bestRow into the best copy; rows above
        /// the anchor keep what an earlier call stored.
        /// </summary>
        private void StoreBestSolution()
        {
            for (int row = anchor.Row; row <= bestRow; row++)
            {
                for (int col = 0; col < cols; col++)
                {
                    best_sol_arr[row, col] = distItemList[row][col];
                }
            }
        }

        /// <summary>
        /// Overwrites the whole grid with the best copy.
        /// </summary>
        private void RestoreBestSolution()
        {
            for (int row = 0; row < rows; row++)
            {
                for (int col = 0; col < cols; col++)
                {
                    distItemList[row][col] = best_sol_arr[row, col];
                }
            }
        }

        /// <summary>
        /// Step order matters. InitDistList follows the Emam shuffle, so rows take the shuffled
        /// order. Prevent marks come before the fake count, which uses their per-week counts. The
        /// pools are built after fakes are added, so fakes can be chosen, and before RunForFixed,
        /// which takes entries out of them.
        /// </summary>
        public void Run()
        {
            this.IsStop = false;
            Console.WriteLine("Shuffle Msajed List ......");
            ShuffleMsajedList(this.msajedList);
            Console.WriteLine("Shuffle Emam List ......");
            ShuffleEmamList(this.emamList);
            Console.WriteLine("Initilize ......");
            InitDistList();
            // Rows with more Msajed-prevent entries go first, then the unrestricted tail by
            // ascending Emam prevent count.
            SortDistItemListBy_MasajedPrevent_Count();
            SortDistItemListBy_EmamPrevent_ZeroMsjedPrevent_ReversOrder();
            FillDistItemsByPreventEmams();
            // With 10 Emams and 7 Msajed, countDiff is 3. Per-week prevent counts 1, 0, 2, 1 give
            // fake allowances 2, 3, 1, 2, and the minimum 0 leaves 3 fake entries; counts 1, 1, 2,
            // 1 give a minimum of 1 and only 2 fakes. Fake ids count down from FAKE_MSAJED_ID.
            if (this.emamList.Count > this.msajedList.Count)
            {
                var countDiff = this.emamList.Count - this.msajedList.Count;
                if (minPreventCountPerCol != int.MaxValue)
                {
                    num_of_allowed_fake_per_col_arr = new int[WeeksNum];
                    for (int i = 0; i < WeeksNum; i++)
                    {
                        num_of_allowed_fake_per_col_arr[i] = countDiff - prevent_count_arr[i];
                    }
                    countDiff = countDiff - minPreventCountPerCol;
                }
                for (int i = 0; i < countDiff; i++)
                {
                    this.msajedList.Add(new Msajed { id_m = Msajed.FAKE_MSAJED_ID - i, msjed = Msajed.FAKE_MSAJED_NAME });
                }
            }
            // Each week's pool starts as a copy of the full list, fakes included.
            FillDistItemsByAvaiableMsajedList();
            Console.WriteLine("Handle Fixed......");
            RunForFixed();
            // rows and cols must be set before the best copy is made and the search starts.
            this.rows = this.distItemList.Count;
            this.cols = this.WeeksNum;
            this.InitializeBestSolutionFromDistItems();
            this.IsOk = TryDistributeBySudoKo(0, 0);
            // On False or Stop the grid may hold a partial assignment, so the stored best grid
            // replaces it.
            if(this.IsOk != SudokoRetType.True)
            {
                RestoreBestSolution();
            }
            // Gap filling runs first, then rows are evened out by gap count, then numOfEmpty is
            // recalculated for display.
            TryReDistributeForEmpty();
            HandleUnfairnessBasedOnEmptyCount();
            foreach (var di in this.distItemList)
            {
                this.CalcNumOfEmpty(di);
            }
            Console.WriteLine("Please Wait......");
            Console.WriteLine("Sorting By Emam ID......");
            SortDistItemListByEmamID();
            Console.WriteLine("Preparing for Display......");
            // Attaches Msajed objects for display; throws unless WeeksNum is 4 or 5.
            this.FillDistItemListWithMsajedObjectsFromDict();
            Console.WriteLine("Ready......");
        }

        /// <summary>
        /// Builds one pool per week as separate copies, so removing an entry in one week leaves the
        /// others untouched.
        /// </summary>
        private void FillDistItemsByAvaiableMsajedList()
        {
            this.avail_msajed_list_arr = new List<Msajed>[WeeksNum];
            for (int i = 0; i < WeeksNum; i++)
            {
                this.avail_msajed_list_arr[i] = new List<Msajed>(this.msajedList);
            }
        }

        /// <summary>
        /// Moves single cells from rows with few gaps to rows with many. Every pair of gap counts
        /// that differ by at least 2 is tried, and the whole sequence runs twice; a difference of 1
        /// is never used, since moving one cell would only exchange the two counts. A row with 4
        /// gaps and one with 0 become 3 and 1.
        /// </summary>
        private void HandleUnfairnessBasedOnEmptyCount()
        {
            Console.WriteLine("Make Distribution Fairy ...");
            foreach (var item in this.distItemList)
            {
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

            foreach (var item in this.distItemList)
            {
                this.CalcNumOfEmpty(item);
            }
        }

        /// <summary>
        /// Takes receivers with pCount1 gaps and donors with pCount2 gaps from the stored
        /// numOfEmpty, tries the swaps, then recalculates every row; returns false when either list
        /// is empty.
        /// </summary>
        private bool SwapItemsByEmptyCounts(byte pCount1, byte pCount2)
        {
            var itemsWithEmptyCount1 = this.GetItemListWithEmptyCount(pCount1);
            if (itemsWithEmptyCount1.Count > 0)
            {
                var itemsWithEmptyCount0 = this.GetItemListWithEmptyCount(pCount2);
                if (itemsWithEmptyCount0.Count > 0)
                {
                    SwapOneMsajedFromItemLists(itemsWithEmptyCount1, itemsWithEmptyCount0);
                    foreach (DistItem item in this.distItemList)
                    {
                        this.CalcNumOfEmpty(item);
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
        /// For each row with many gaps, this looks for one row with fewer gaps that shares the same
        /// area (when IsRestrictMohafadat is set) and the same fea_e (when IsRestrictFea is set).
        /// In one week the first row is empty and not fixed, while the other holds a real place the
        /// first row does not already have and is not barred from. The two cells are swapped and
        /// the receiving row is dropped from the list, so each donor gives at most one place per
        /// call.
        /// </summary>
        private void SwapOneMsajedFromItemLists(List<DistItem> itemListTwo, List<DistItem> itemListZero)
        {
            if (itemListTwo.Count != 0 && itemListZero.Count != 0)
            {

                foreach (DistItem diTwo in itemListTwo)
                {
                    for (var zeroIndex = itemListZero.Count - 1; zeroIndex >= 0; zeroIndex--)
                    {
                        DistItem diZero = itemListZero[zeroIndex];
                        // IsRestrictMohafadat gates both the mhfdID check and the mntkID check.
                        if (IsRestrictMohafadat == false || diTwo.emam.mhfdID == diZero.emam.mhfdID)
                        {
                            if (IsRestrictMohafadat == false || diTwo.emam.mntkID == diZero.emam.mntkID)
                            {
                                if (IsRestrictFea == false || diTwo.emam.fea_e == diZero.emam.fea_e)
                                {
                                    var found = false;
                                    for (var i = 1; i <= WeeksNum; i++)
                                    {
                                        var msajedIDTwo = diTwo.GetMsajedIDByWeek(i);
                                        // A gap here is a cell of zero or less that is not the
                                        // prevent mark, so barred weeks stay empty.
                                        if (msajedIDTwo <= 0 && msajedIDTwo != Msajed.PREVENT_DIST_MSAJED_ID && !diTwo.emam.emamMsajedFix_arr[i - 1])
                                        {
                                            var msajedIdZero = diZero.GetMsajedIDByWeek(i);
                                            // The donor's place must be real, not fixed, not
                                            // already in the receiver's row, so the swap never
                                            // repeats a place within a row, and not barred for the
                                            // receiver that week.
                                            if (msajedIdZero > 0 && !diZero.emam.emamMsajedFix_arr[i - 1] && !diTwo.IsContainMsajedID(msajedIdZero) && !diTwo.emam.IsEmamPrevented_from_Msajed_InTime(msajedIdZero, Month, i))
                                            {
                                                diTwo.SetMsajedValueByWeek(msajedIdZero, i);
                                                diZero.SetMsajedValueByWeek(msajedIDTwo, i);
                                                itemListZero.RemoveAt(zeroIndex);
                                                found = true;
                                                break;
                                            }
                                        }
                                    }
                                    if (found)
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
        /// Filters by the stored numOfEmpty, so CalcNumOfEmpty must have run since the grid last
        /// changed.
        /// </summary>
        private List<DistItem> GetItemListWithEmptyCount(byte pCount)
        {
            List<DistItem> itemList = new List<DistItem>();
            foreach (var item in this.distItemList)
            {
                if (item.numOfEmpty == pCount)
                {
                    itemList.Add(item);
                }
            }
            return itemList;
        }

        /// <summary>
        /// Marks each week in which an Emam is barred with PREVENT_DIST_MSAJED_ID, counts the marks
        /// per week, and lowers minPreventCountPerCol to the smallest count.
        /// </summary>
        private void FillDistItemsByPreventEmams()
        {
            prevent_count_arr = new int[WeeksNum];
            foreach (DistItem di in this.distItemList)
            {
                for (var i = 1; i <= WeeksNum; i++)
                {
                    if (di.emam.IsEmamPreventedInTime(Month, i))
                    {
                        PutMsajedIDInDistItem_Week(di, i, Msajed.PREVENT_DIST_MSAJED_ID);
                        prevent_count_arr[i - 1]++;
                    }
                }
            }
            for (int i = 0; i < WeeksNum; i++)
            {
                if (prevent_count_arr[i] < minPreventCountPerCol)
                {
                    minPreventCountPerCol = prevent_count_arr[i];
                }
            }
        }

        /// <summary>
        /// Reshuffles the rows before each week, so when rows tie on gap count, the stable sorts
        /// later break the tie in a fresh random order; week 5 is handled only when WeeksNum is 5.
        /// </summary>
        private void TryReDistributeForEmpty()
        {
            this.ShuffleDistItemList();
            TryReDistributeForEmpty_W1();
            this.ShuffleDistItemList();
            TryReDistributeForEmpty_W2();
            this.ShuffleDistItemList();
            TryReDistributeForEmpty_W3();
            this.ShuffleDistItemList();
            TryReDistributeForEmpty_W4();
            if (WeeksNum == 5)
            {
                this.ShuffleDistItemList();
                TryReDistributeForEmpty_W5();
            }
        }

        /// <summary>
        /// Here a gap is a cell equal to exactly 0; every other value except the prevent mark is
        /// collected as used and passed to GetAvailMsajedList.
        /// </summary>
        private void TryReDistributeForEmpty_W1()
        {
            Console.WriteLine("Trying to Recover Empty cells In Week 1 ...");
            // Get item with empty cell in Week 1 and 
            // add all msajedID in week 1 to distributed list
            List<DistItem> itemListWithEmpty = new List<DistItem>();
            var distributedMsajedList = new List<int>(this.distItemList.Count);
            foreach (DistItem item in this.distItemList)
            {
                if (item.masjedIDInW1 == 0)
                {
                    itemListWithEmpty.Add(item);
                }
                else
                {
                    if (item.masjedIDInW1 != Msajed.PREVENT_DIST_MSAJED_ID)
                    {
                        distributedMsajedList.Add(item.masjedIDInW1);
                    }
                }
            }
            if (itemListWithEmpty.Count == 0)
            {
                return;
            }
            List<Msajed> availMsajedList = this.GetAvailMsajedList(distributedMsajedList);
            this.DistributeAvailableMsajedToItemsWithEmpty(availMsajedList, itemListWithEmpty, 1);
        }

        /// <summary>
        /// Same as week 1, applied to the week 2 cells.
        /// </summary>
        private void TryReDistributeForEmpty_W2()
        {
            Console.WriteLine("Trying to Recover Empty cells In Week 2 ...");
            // Get item with empty cell in Week 2 and 
            // add all msajedID in week 2 to distributed list
            List<DistItem> itemListWithEmpty = new List<DistItem>();
            var distributedMsajedList = new List<int>(this.distItemList.Count);
            foreach (DistItem item in this.distItemList)
            {
                if (item.masjedIDInW2 == 0)
                {
                    itemListWithEmpty.Add(item);
                }
                else
                {
                    if (item.masjedIDInW2 != Msajed.PREVENT_DIST_MSAJED_ID)
                    {
                        distributedMsajedList.Add(item.masjedIDInW2);
                    }
                }
            }
            if (itemListWithEmpty.Count == 0)
            {
                return;
            }
            List<Msajed> availMsajedList = this.GetAvailMsajedList(distributedMsajedList);
            this.DistributeAvailableMsajedToItemsWithEmpty(availMsajedList, itemListWithEmpty, 2);
        }

        /// <summary>
        /// Same as week 1, applied to the week 3 cells.
        /// </summary>
        private void TryReDistributeForEmpty_W3()
        {
            Console.WriteLine("Trying to Recover Empty cells In Week 3 ...");
            // Get item with empty cell in Week 3 and 
            // add all msajedID in week 3 to distributed list
            List<DistItem> itemListWithEmpty = new List<DistItem>();
            var distributedMsajedList = new List<int>(this.distItemList.Count);
            foreach (DistItem item in this.distItemList)
            {
                if (item.masjedIDInW3 == 0)
                {
                    itemListWithEmpty.Add(item);
                }
                else
                {
                    if (item.masjedIDInW3 != Msajed.PREVENT_DIST_MSAJED_ID)
                    {
                        distributedMsajedList.Add(item.masjedIDInW3);
                    }
                }
            }
            if (itemListWithEmpty.Count == 0)
            {
                return;
            }
            List<Msajed> availMsajedList = this.GetAvailMsajedList(distributedMsajedList);
            this.DistributeAvailableMsajedToItemsWithEmpty(availMsajedList, itemListWithEmpty, 3);
        }

        /// <summary>
        /// Same as week 1, applied to the week 4 cells.
        /// </summary>
        private void TryReDistributeForEmpty_W4()
        {
            Console.WriteLine("Trying to Recover Empty cells In Week 4 ...");
            // Get item with empty cell in Week 4 and 
            // add all msajedID in week 4 to distributed list
            List<DistItem> itemListWithEmpty = new List<DistItem>();
            var distributedMsajedList = new List<int>(this.distItemList.Count);
            foreach (DistItem item in this.distItemList)
            {
                if (item.masjedIDInW4 == 0)
                {
                    itemListWithEmpty.Add(item);
                }
                else
                {
                    if (item.masjedIDInW4 != Msajed.PREVENT_DIST_MSAJED_ID)
                    {
                        distributedMsajedList.Add(item.masjedIDInW4);
                    }
                }
            }
            if (itemListWithEmpty.Count == 0)
            {
                return;
            }
            List<Msajed> availMsajedList = this.GetAvailMsajedList(distributedMsajedList);
            this.DistributeAvailableMsajedToItemsWithEmpty(availMsajedList, itemListWithEmpty, 4);
        }

        /// <summary>
        /// Same as week 1, applied to the week 5 cells.
        /// </summary>
        private void TryReDistributeForEmpty_W5()
        {
            Console.WriteLine("Trying to Recover Empty cells In Week 5 ...");
            // Get item with empty cell in Week 5 and 
            // add all msajedID in week 5 to distributed list
            List<DistItem> itemListWithEmpty = new List<DistItem>();
            var distributedMsajedList = new List<int>(this.distItemList.Count);
            foreach (DistItem item in this.distItemList)
            {
                if (item.masjedIDInW5 == 0)
                {
                    itemListWithEmpty.Add(item);
                }
                else
                {
                    if (item.masjedIDInW5 != Msajed.PREVENT_DIST_MSAJED_ID)
                    {
                        distributedMsajedList.Add(item.masjedIDInW5);
                    }
                }
            }
            if (itemListWithEmpty.Count == 0)
            {
                return;
            }
            List<Msajed> availMsajedList = this.GetAvailMsajedList(distributedMsajedList);
            this.DistributeAvailableMsajedToItemsWithEmpty(availMsajedList, itemListWithEmpty, 5);
        }

        /// <summary>
        /// With fewer leftovers than gap rows, each leftover Msajed picks a row in V2, which may
        /// allow a repeat; otherwise each gap row picks a Msajed in V1. For example, 3 leftovers
        /// and 5 gap rows use V2.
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
        /// Rows with the most gaps go first; each takes the last pool entry that is neither in its
        /// row nor barred for it that week, and that entry leaves the pool. A row that finds no
        /// such entry keeps its gap.
        /// </summary>
        private void DistributeAvailableMsajedToItemsWithEmpty_V1(List<Msajed> availMsajedList, List<DistItem> itemListWithEmpty, int pWeek)
        {
            // Begin distribution
            this.SortItemListByNumOfEmpty_Desc(itemListWithEmpty);
            foreach (DistItem item in itemListWithEmpty)
            {
                var em = item.emam;
                for (var i = availMsajedList.Count - 1; i >= 0; i--)
                {
                    var ms = availMsajedList[i];
                    if (CanPutEmamInMsajed_Horizontally_EmamMsajedPrevent(em, ms, pWeek))
                    {
                        PutMsajedIDInDistItem_Week(item, pWeek, ms.id_m);
                        availMsajedList.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Rows with the most gaps are tried first. Each leftover Msajed goes to the first such row
        /// that lacks it and is not barred from it; failing that, to a row that already holds it in
        /// another week and is not barred, which is then flagged hasRepeat. A Msajed that fits
        /// neither is not placed.
        /// </summary>
        private void DistributeAvailableMsajedToItemsWithEmpty_V2(List<Msajed> availMsajedList, List<DistItem> itemListWithEmpty, int pWeek)
        {
            this.SortItemListByNumOfEmpty_Asc(itemListWithEmpty);
            foreach (var ms in availMsajedList)
            {
                var distributed = false;
                for (var c = itemListWithEmpty.Count - 1; c >= 0; c--)
                {
                    var item = itemListWithEmpty[c];
                    var em = item.emam;
                    if (CanPutEmamInMsajed_Horizontally_EmamMsajedPrevent(em, ms, pWeek))
                    {
                        PutMsajedIDInDistItem_Week(item, pWeek, ms.id_m);
                        itemListWithEmpty.RemoveAt(c);
                        distributed = true;
                        break;
                    }
                }
                if (!distributed)
                {
                    for (var c = itemListWithEmpty.Count - 1; c >= 0; c--)
                    {
                        var item = itemListWithEmpty[c];
                        var em = item.emam;
                        if (this.IsMsajedExistsInRow(em, ms) && !this.IsEmamPreventedFromMsajedInWeek(em, ms, pWeek))
                        {
                            PutMsajedIDInDistItem_Week(item, pWeek, ms.id_m);
                            itemListWithEmpty.RemoveAt(c);
                            item.hasRepeat = true;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies msajedList and walks it from the end, dropping prevent and fake entries and, when
        /// an entry's id is still in the used list, dropping the entry and one matching id. It
        /// stops once the used list is empty, keeping lower entries as they are. Pool A, B, C, D
        /// with used D, B drops D, keeps C, drops B, stops and returns A and C.
        /// </summary>
        private List<Msajed> GetAvailMsajedList(List<int> pDistributedMsajedIDList)
        {
            List<Msajed> msajedPool = new List<Msajed>(this.msajedList);
            List<int> distibuted = new List<int>(pDistributedMsajedIDList);
            for (var mpi = msajedPool.Count - 1; mpi >= 0; mpi--)
            {
                if (distibuted.Count == 0)
                {
                    break;
                }
                var ms = msajedPool[mpi];
                if (ms.id_m == Msajed.PREVENT_DIST_MSAJED_ID || ms.id_m <= Msajed.FAKE_MSAJED_ID)
                {
                    msajedPool.RemoveAt(mpi);
                }
                else
                {
                    var found = false;
                    for (var di = distibuted.Count - 1; di >= 0; di--)
                    {
                        var msID = distibuted[di];
                        if (msID == ms.id_m)
                        {
                            distibuted.RemoveAt(di);
                            found = true;
                            break;
                        }
                    }
                    if (found)
                    {
                        msajedPool.RemoveAt(mpi);
                    }
                }
            }
            return msajedPool;
        }

        /// <summary>
        /// Moves a gap out of each row with more than one zero cell, through RemoveSpaceFromItem at
        /// that row's last zero week, and calls itself again while any row was handled; it stops
        /// once pCallNumm exceeds WeeksNum.
        /// </summary>
        private void HandleSpacesInSingleDistItems(int pCallNumm)
        {
            Console.WriteLine("Handling Spaces Stage: " + pCallNumm);
            if (pCallNumm > WeeksNum)
            {
                return;
            }
            bool swapped = false;
            for (var i = 0; i < this.distItemList.Count; i++)
            {
                var item = this.distItemList[i];
                byte spacePos = 0;
                byte spaceNum = 0;
                GetSpacePosFromDistItem(item, out spaceNum, out spacePos);
                if (spaceNum > 1)
                {
                    RemoveSpaceFromItem(item, spacePos);
                    swapped = true;
                }
            }
            if (swapped)
            {
                this.HandleSpacesInSingleDistItems(pCallNumm + 1);
            }
        }

        /// <summary>
        /// Looks for another row with no zero cell, whose Emam has no prevent, Msajed-prevent or
        /// fix entries, whose value in the gap week is not anywhere in pItem, and whose m-fields
        /// for that week (Mohafada, Mnateka, Fea) equal pItem's. The two cells are swapped, so the
        /// gap moves to that row, and it stops after the first swap.
        /// </summary>
        private void RemoveSpaceFromItem(DistItem pItem, byte pSpacePos)
        {
            for (var i = 0; i < this.distItemList.Count; i++)
            {
                if (this.distItemList[i] != pItem)
                {
                    DistItem item = this.distItemList[i];
                    byte spaceNum = 0;
                    byte spacePos = 0;
                    GetSpacePosFromDistItem(item, out spaceNum, out spacePos);
                    if (spaceNum == 0)
                    {
                        var itemValueToBeSwaped = GetValueToBeSwapedFromDistItem(item, pSpacePos);
                        if (itemValueToBeSwaped != pItem.masjedIDInW1 &&
                            itemValueToBeSwaped != pItem.masjedIDInW2 &&
                            itemValueToBeSwaped != pItem.masjedIDInW3 &&
                            itemValueToBeSwaped != pItem.masjedIDInW4 &&
                            itemValueToBeSwaped != pItem.masjedIDInW5)
                        {
                            if (pSpacePos == 1 && 
                                item.emam.emamPreventList.Count == 0 && 
                                item.emam.emamMasjedPreventList.Count == 0 && 
                                item.emam.emamMasjedFixList.Count == 0 && 
                                item.m1Mohafada == pItem.m1Mohafada && 
                                item.m1Mnateka == pItem.m1Mnateka && 
                                item.m1Fea == pItem.m1Fea)
                            {
                                var temp = pItem.masjedIDInW1;
                                pItem.masjedIDInW1 = item.masjedIDInW1;
                                item.masjedIDInW1 = temp;
                                return;
                            }
                            else if (pSpacePos == 2 &&
                                item.emam.emamPreventList.Count == 0 &&
                                item.emam.emamMasjedPreventList.Count == 0 &&
                                item.emam.emamMasjedFixList.Count == 0 &&
                                item.m2Mohafada == pItem.m2Mohafada &&
                                item.m2Mnateka == pItem.m2Mnateka &&
                                item.m2Fea == pItem.m2Fea)
                            {
                                var temp = pItem.masjedIDInW2;
                                pItem.masjedIDInW2 = item.masjedIDInW2;
                                item.masjedIDInW2 = temp;
                                return;
                            }
                            else if (pSpacePos == 3 &&
                                item.emam.emamPreventList.Count == 0 &&
                                item.emam.emamMasjedPreventList.Count == 0 &&
                                item.emam.emamMasjedFixList.Count == 0 &&
                                item.m3Mohafada == pItem.m3Mohafada &&
                                item.m3Mnateka == pItem.m3Mnateka &&
                                item.m3Fea == pItem.m3Fea)
                            {
                                var temp = pItem.masjedIDInW3;
                                pItem.masjedIDInW3 = item.masjedIDInW3;
                                item.masjedIDInW3 = temp;
                                return;
                            }
                            else if (pSpacePos == 4 &&
                                item.emam.emamPreventList.Count == 0 &&
                                item.emam.emamMasjedPreventList.Count == 0 &&
                                item.emam.emamMasjedFixList.Count == 0 &&
                                item.m4Mohafada == pItem.m4Mohafada &&
                                item.m4Mnateka == pItem.m4Mnateka &&
                                item.m4Fea == pItem.m4Fea)
                            {
                                var temp = pItem.masjedIDInW4;
                                pItem.masjedIDInW4 = item.masjedIDInW4;
                                item.masjedIDInW4 = temp;
                                return;
                            }
                            else if (pSpacePos == 5 &&
                                item.emam.emamPreventList.Count == 0 &&
                                item.emam.emamMasjedPreventList.Count == 0 &&
                                item.emam.emamMasjedFixList.Count == 0 &&
                                item.m5Mohafada == pItem.m5Mohafada &&
                                item.m5Mnateka == pItem.m5Mnateka &&
                                item.m5Fea == pItem.m5Fea)
                            {
                                var temp = pItem.masjedIDInW5;
                                pItem.masjedIDInW5 = item.masjedIDInW5;
                                item.masjedIDInW5 = temp;
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the cell for week pSpacePos; a position outside 1 to 5, such as the 0 reported
        /// for a row with no zero cell, throws.
        /// </summary>
        private int GetValueToBeSwapedFromDistItem(DistItem pItem, byte pSpacePos)
        {
            if (pSpacePos == 1)
            {
                return pItem.masjedIDInW1;
            }
            if (pSpacePos == 2)
            {
                return pItem.masjedIDInW2;
            }
            if (pSpacePos == 3)
            {
                return pItem.masjedIDInW3;
            }
            if (pSpacePos == 4)
            {
                return pItem.masjedIDInW4;
            }
            if (pSpacePos == 5)
            {
                return pItem.masjedIDInW5;
            }
            throw new Exception("Invalid Value For SpacePos:" + pSpacePos);
        }

        /// <summary>
        /// The five week cells in order, week 5 included whatever WeeksNum is.
        /// </summary>
        private List<int> GetValuesFromDistItem(DistItem pItem)
        {
            var res = new List<int>(5);
            res.Add(pItem.masjedIDInW1);
            res.Add(pItem.masjedIDInW2);
            res.Add(pItem.masjedIDInW3);
            res.Add(pItem.masjedIDInW4);
            res.Add(pItem.masjedIDInW5);
            return res;
        }

        /// <summary>
        /// Counts cells equal to zero over all five weeks and reports the last such week; cells 12,
        /// 0, 7, 0, 0 give count 3 and position 5, and a row with no zero gives 0 and 0.
        /// </summary>
        private void GetSpacePosFromDistItem(DistItem pItem, out byte pSpaceNum, out byte pSpacePos)
        {
            byte numOfZero = 0;
            byte posOfZero = 0;
            if (pItem.masjedIDInW1 == 0)
            {
                numOfZero++;
                posOfZero = 1;
            }
            if (pItem.masjedIDInW2 == 0)
            {
                numOfZero++;
                posOfZero = 2;
            }
            if (pItem.masjedIDInW3 == 0)
            {
                numOfZero++;
                posOfZero = 3;
            }
            if (pItem.masjedIDInW4 == 0)
            {
                numOfZero++;
                posOfZero = 4;
            }
            if (pItem.masjedIDInW5 == 0)
            {
                numOfZero++;
                posOfZero = 5;
            }
            pSpaceNum = numOfZero;
            pSpacePos = posOfZero;
        }

        /// <summary>
        /// Looks up each week's id with TryGetValue, which leaves the field null for ids not in
        /// msajedDict, such as 0 or the fake ids added after the dictionary was built.
        /// </summary>
        private void FillDistItemListWithMsajedObjectsFromDict()
        {
            if (this.WeeksNum == 4)
            {
                foreach (DistItem di in this.distItemList)
                {
                    this.msajedDict.TryGetValue(di.masjedIDInW1, out di.msajed1);
                    this.msajedDict.TryGetValue(di.masjedIDInW2, out di.msajed2);
                    this.msajedDict.TryGetValue(di.masjedIDInW3, out di.msajed3);
                    this.msajedDict.TryGetValue(di.masjedIDInW4, out di.msajed4);
                }
            }
            else if (this.WeeksNum == 5)
            {
                foreach (DistItem di in this.distItemList)
                {
                    this.msajedDict.TryGetValue(di.masjedIDInW1, out di.msajed1);
                    this.msajedDict.TryGetValue(di.masjedIDInW2, out di.msajed2);
                    this.msajedDict.TryGetValue(di.masjedIDInW3, out di.msajed3);
                    this.msajedDict.TryGetValue(di.masjedIDInW4, out di.msajed4);
                    this.msajedDict.TryGetValue(di.masjedIDInW5, out di.msajed5);
                }
            }
            else
            {
                throw new Exception("WeeksNum Value : " + this.WeeksNum + " Is Not Valid.");
            }
        }

        /// <summary>
        /// Recursive backtracking over cells in row-major order with 1-based weeks. An empty cell
        /// gets the prevent mark if the Emam is barred that week, stays 0 if there is no candidate,
        /// or tries each candidate absent from that week's column, clearing it again when the rest
        /// fails. Filled cells are passed over. It does not itself check repeats within a row or
        /// take entries from the week pools, and IsStop makes it return true.
        /// </summary>
        public bool TryDistribute(int rowIndex, int week)
        {
            if (this.IsStop)
            {
                return true;
            }
            DistItem item = this.distItemList[rowIndex];
            Emam em = item.emam;
            Console.WriteLine(rowIndex + " Week: " + week);
            int msjedIDCuurentlyHeldInDistItemWeek = GetMsajedIDFromDistItem_Week(item, week);
            if (msjedIDCuurentlyHeldInDistItemWeek == 0 && msjedIDCuurentlyHeldInDistItemWeek != Msajed.PREVENT_DIST_MSAJED_ID)
            {
                if (em.IsEmamPreventedInTime(Month, week))
                {
                    PutMsajedIDInDistItem_Week(item, week, Msajed.PREVENT_DIST_MSAJED_ID);
                    // Recurse only when this is not the last cell; at the last cell the search
                    // ends with true.
                    if (rowIndex < this.distItemList.Count - 1 ||
                        rowIndex == this.distItemList.Count - 1 && week < this.WeeksNum)
                    {
                        int nexRowIndex = 0;
                        int nextWeek = 0;
                        GetNextValue(rowIndex, week, ref nexRowIndex, ref nextWeek);
                        return this.TryDistribute(nexRowIndex, nextWeek);
                    }
                    return true;
                }
                // search for all combination until all committed
                var msajedList = GetMsajedListForNormalEmam(em, week);
                if (msajedList.Count == 0)
                {
                    PutMsajedIDInDistItem_Week(item, week, 0);
                    if (rowIndex < this.distItemList.Count - 1 ||
                        rowIndex == this.distItemList.Count - 1 && week < this.WeeksNum)
                    {
                        int nexRowIndex = 0;
                        int nextWeek = 0;
                        GetNextValue(rowIndex, week, ref nexRowIndex, ref nextWeek);
                        return this.TryDistribute(nexRowIndex, nextWeek);
                    }
                    return true;
                }
                foreach (Msajed ms in msajedList)
                {
                    if (IsMsajedValidInWeek_Vertically(ms.id_m, week))
                    {
                        PutMsajedIDInDistItem_Week(item, week, ms.id_m);
                        if (rowIndex < this.distItemList.Count - 1 ||
                            rowIndex == this.distItemList.Count - 1 && week < this.WeeksNum)
                        {
                            int nexRowIndex = 0;
                            int nextWeek = 0;
                            GetNextValue(rowIndex, week, ref nexRowIndex, ref nextWeek);
                            var ret = this.TryDistribute(nexRowIndex, nextWeek);
                            if (ret)
                            {
                                return true;
                            }
                            else
                            {
                                RemoveMsajedIDFromDistItem_Week(item, week, ms.id_m);
                                continue;
                            }
                        }
                        else
                        {
                            return true;
                        }
                    }
                }
                // Every candidate failed deeper down; the undo above has reset the cell to 0 and
                // the caller moves on to its next candidate.
                return false;
            }
            if (rowIndex < this.distItemList.Count - 1 ||
                    rowIndex == this.distItemList.Count - 1 && week < this.WeeksNum)
            {
                int nexRowIndex = 0;
                int nextWeek = 0;
                GetNextValue(rowIndex, week, ref nexRowIndex, ref nextWeek);
                return this.TryDistribute(nexRowIndex, nextWeek);
            }
            return true;
        }

        /// <summary>
        /// True when no row holds pMsajedID in week pWeek; a week outside 1 to 5 throws.
        /// </summary>
        private bool IsMsajedValidInWeek_Vertically(int pMsajedID, int pWeek)
        {
            if (pWeek == 1)
            {
                foreach (DistItem item in this.distItemList)
                {
                    if (item.masjedIDInW1 == pMsajedID)
                    {
                        return false;
                    }
                }
                return true;
            }
            else if (pWeek == 2)
            {
                foreach (DistItem item in this.distItemList)
                {
                    if (item.masjedIDInW2 == pMsajedID)
                    {
                        return false;
                    }
                }
                return true;
            }
            else if (pWeek == 3)
            {
                foreach (DistItem item in this.distItemList)
                {
                    if (item.masjedIDInW3 == pMsajedID)
                    {
                        return false;
                    }
                }
                return true;
            }
            else if (pWeek == 4)
            {
                foreach (DistItem item in this.distItemList)
                {
                    if (item.masjedIDInW4 == pMsajedID)
                    {
                        return false;
                    }
                }
                return true;
            }
            else if (pWeek == 5)
            {
                foreach (DistItem item in this.distItemList)
                {
                    if (item.masjedIDInW5 == pMsajedID)
                    {
                        return false;
                    }
                }
                return true;
            }
            else
            {
                throw new Exception("week Value : " + pWeek + " Is Not Valid.");
            }
        }

        /// <summary>
        /// Clears the week cell only when it holds pMsajedID; if it holds another id, no branch
        /// matches and the method throws the same exception as for an invalid week.
        /// </summary>
        private void RemoveMsajedIDFromDistItem_Week(DistItem pDistItem, int pWeek, int pMsajedID)
        {
            if (pWeek == 1 && pDistItem.masjedIDInW1 == pMsajedID)
            {
                pDistItem.masjedIDInW1 = 0;
                return;
            }
            if (pWeek == 2 && pDistItem.masjedIDInW2 == pMsajedID)
            {
                pDistItem.masjedIDInW2 = 0;
                return;
            }
            if (pWeek == 3 && pDistItem.masjedIDInW3 == pMsajedID)
            {
                pDistItem.masjedIDInW3 = 0;
                return;
            }
            if (pWeek == 4 && pDistItem.masjedIDInW4 == pMsajedID)
            {
                pDistItem.masjedIDInW4 = 0;
                return;
            }
            if (pWeek == 5 && pDistItem.masjedIDInW5 == pMsajedID)
            {
                pDistItem.masjedIDInW5 = 0;
                return;
            }
            throw new Exception("week Value " + pWeek + " Is not Valid.");
        }

        /// <summary>
        /// Steps to the next week in the same row, or to week 1 of the next row after week
        /// WeeksNum; at the last cell both outputs keep the values passed in, so callers test for
        /// the last cell first. With WeeksNum 4, (2, 4) gives (3, 1).
        /// </summary>
        public void GetNextValue(int rowIndex, int week, ref int pNexRowIndex, ref int pNextWeek)
        {
            if (week < this.WeeksNum)
            {
                pNextWeek = week + 1;
                pNexRowIndex = rowIndex;
            }
            else
            {
                if (rowIndex < this.distItemList.Count - 1)
                {
                    pNextWeek = 1;
                    pNexRowIndex = rowIndex + 1;
                }
            }
        }

        /// <summary>
        /// Writes one week cell; a week outside 1 to 5 throws, whatever WeeksNum is.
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
        /// Returns the first filtered fix entry whose MasjedID resolves in msajedDict, or null;
        /// later entries are not tried even if this one is already taken that week.
        /// </summary>
        private Msajed GetMsajedForFixedEmam(Emam em)
        {
            foreach (EmamMasjedFix emamMF in em.filteredEmamMasjedFixList)
            {
                Msajed ms = this.GetMsajedByID(emamMF.MasjedID);
                if (ms != null)
                {
                    return ms;
                }
            }
            return null;
        }

        /// <summary>
        /// Candidate list from the Emam for this month and week, drawn from that week's pool, so
        /// avail_msajed_list_arr must be built first.
        /// </summary>
        private List<Msajed> GetMsajedListForNormalEmam(Emam pEmam, int pWeek)
        {
            return pEmam.GetAvailableMsajedListFrom_All_Msajed(this.Month, pWeek, this.avail_msajed_list_arr[pWeek-1], IsRestrictMohafadat, IsRestrictFea);
        }

        /// <summary>
        /// Scanning from the end, removes entries matching any of the row's week 1 to 4 cells, and
        /// stops after four removals.
        /// </summary>
        private void FilterMsajedListBasedOnPrevWeeks(List<Msajed> pMsajedList, DistItem item)
        {
            byte removed = 0;
            for (var i = pMsajedList.Count - 1; i >= 0; i--)
            {
                var ms = pMsajedList[i];
                if (ms.id_m == item.masjedIDInW1 ||
                    ms.id_m == item.masjedIDInW2 ||
                    ms.id_m == item.masjedIDInW3 ||
                    ms.id_m == item.masjedIDInW4)
                {
                    pMsajedList.RemoveAt(i);
                    removed++;
                    if (removed == 4)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// True when the Msajed is in none of the row's five cells and the Emam is not barred from
        /// it that week.
        /// </summary>
        private bool CanPutEmamInMsajed_Horizontally_EmamMsajedPrevent(Emam pEmam, Msajed pMsajed, int pWeek)
        {
            if (IsMsajedExistsInRow(pEmam, pMsajed))
            {
                return false;
            }
            if (IsEmamPreventedFromMsajedInWeek(pEmam, pMsajed, pWeek))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks all five cells of the Emam's own row through its distItem link.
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
        /// An entry for this Msajed bars it when it covers the whole year, the whole of this Month,
        /// or this Month with the flag for this week set; &amp;&amp; binds tighter than ||, so each
        /// line of the condition is one alternative. A null list bars nothing.
        /// </summary>
        private bool IsEmamPreventedFromMsajedInWeek(Emam pEmam, Msajed pMsajed, int pWeek)
        {
            if (pEmam.emamMasjedPreventList != null)
            {
                foreach (EmamMasjedPrevent emp in pEmam.emamMasjedPreventList)
                {
                    if (emp.MasjedID == pMsajed.id_m)
                    {
                        if (emp.IsAllYear ||
                            emp.IsAllMonth && emp.MonthID == this.Month ||
                            emp.MonthID == this.Month && emp.Week1 && pWeek == 1 ||
                            emp.MonthID == this.Month && emp.Week2 && pWeek == 2 ||
                            emp.MonthID == this.Month && emp.Week3 && pWeek == 3 ||
                            emp.MonthID == this.Month && emp.Week4 && pWeek == 4 ||
                            emp.MonthID == this.Month && emp.Week5 && pWeek == 5)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Reads one week cell; a week outside 1 to 5 throws.
        /// </summary>
        private int GetMsajedIDFromDistItem_Week(DistItem pDistItem, int pWeek)
        {
            if (pWeek == 1)
            {
                return pDistItem.masjedIDInW1;
            }
            if (pWeek == 2)
            {
                return pDistItem.masjedIDInW2;
            }
            if (pWeek == 3)
            {
                return pDistItem.masjedIDInW3;
            }
            if (pWeek == 4)
            {
                return pDistItem.masjedIDInW4;
            }
            if (pWeek == 5)
            {
                return pDistItem.masjedIDInW5;
            }
            throw new Exception("week Value " + pWeek + " Is not Valid.");
        }
    }
}
