/*
 * Drives FrmMain against a fresh database in each test. Data is added through TestDb, and
 * ShowAndRun sets the month and week count, clicks Run and pumps messages until btnRun is enabled
 * again. The helpers then read the DistItem behind each grid row and the status label. The checks
 * cover repeats, away weeks, fixes and their priority, bars, empty weeks, area filtering, stopping
 * midway, sorting and saving an edited grade. StopKeepsThePartialFill swaps Console.Out and
 * restores it before returning.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Mosques.Tests
{
    /// <summary>
    /// The distribution window's jobs, run through FrmMain as a user runs them: the month and
    /// weeks set, Run clicked, and the grid read back once Run is offered again.
    /// </summary>
    public class WindowTests : IDisposable
    {
        /// <summary>
        /// Every test runs in month 3. Bars stored under month 7 reach it only through their
        /// IsAllYear flag.
        /// </summary>
        const int Month = 3;
        readonly FrmMain frmMain;

        public WindowTests()
        {
            TestDb.Create();
            // Create runs first, so the form is built after the connection string points at this
            // test's own database.
            frmMain = new FrmMain();
        }

        public void Dispose()
        {
            // xUnit makes a new instance for each test and calls Dispose after it, so each form
            // ends with its test.
            frmMain.Dispose();
        }

        /// <summary>
        /// Areas 1 and 2 of one governorate; preacher 1 barred from mosque 6 all year, 2
        /// unavailable in week 2, 3 fixed to mosque 4 in week 1; 5 and 6 are no candidates.
        /// </summary>
        private static void AddMonthData()
        {
            TestDb.Exec("INSERT INTO [tbl_mohafdhat] ([mh_id], [mohafdha]) VALUES (@mh_id, @mohafdha)", 1, "m1");
            TestDb.Exec("INSERT INTO [tbl_mnatek] ([mn_id], [mh_id], [mnteka]) VALUES (@mn_id, @mh_id, @mnteka)", 1, 1, "n1");
            TestDb.Exec("INSERT INTO [tbl_mnatek] ([mn_id], [mh_id], [mnteka]) VALUES (@mn_id, @mh_id, @mnteka)", 2, 1, "n2");
            TestDb.AddEmam(1, "dd", 1, 1, 1);
            TestDb.AddEmam(2, "bb", 1, 1, 1);
            TestDb.AddEmam(3, "aa", 2, 1, 2);
            TestDb.AddEmam(4, "cc", 2, 1, 2);
            TestDb.AddEmam(5, "ee", 1, 1, 2, pNoDis: true);
            TestDb.AddEmam(6, "ff", 1, 1, 2);
            // Mosque ids alternate: odd ids get grade 2 in area 2, and even ids get grade 1 in
            // area 1. For example, mosque 4 has grade 1 in area 1.
            for (int id = 1; id <= 6; id++)
            {
                TestDb.AddMsajed(id, "s" + id, 1 + id % 2, 1, 1 + id % 2);
            }
            TestDb.AddEmamMasjed("TblEmamMasjedPrevent", 1, 1, 6, 7, true, false);
            TestDb.AddEmamPrevent(1, 2, Month, false, 2);
            // Preacher 6 is away the whole month and preacher 5 has No-dis set, leaving preachers
            // 1 to 4 as candidates.
            TestDb.AddEmamPrevent(2, 6, Month, true);
            TestDb.AddEmamMasjed("TblEmamMasjedFix", 1, 3, 4, Month, false, false, 1);
        }

        private T Find<T>(string pName) where T : Control
        {
            // Searches nested controls and takes the first match. A missing name throws on the
            // index, and a wrong type throws on the cast.
            return (T)frmMain.Controls.Find(pName, true)[0];
        }

        private void ShowAndRun(int pWeeksNum)
        {
            frmMain.Show();
            Find<NumericUpDown>("numMonth").Value = Month;
            Find<NumericUpDown>("numWeeks").Value = pWeeksNum;
            Button btnRun = Find<Button>("btnRun");
            btnRun.PerformClick();
            Stopwatch stopwatch = Stopwatch.StartNew();
            // btnRun being enabled again marks the end of the run. DoEvents lets the form's
            // updates and any Invoke from StopAtLine go through, and the test fails after a
            // minute.
            while (!btnRun.Enabled)
            {
                Assert.True(stopwatch.Elapsed < TimeSpan.FromMinutes(1), "Run did not finish");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        private List<DistItem> GridItems()
        {
            // Rows are read in display order, so the sort tests see the grid's current order.
            return Find<DataGridView>("grdDist").Rows.Cast<DataGridViewRow>().Select(r => (DistItem)r.Tag).ToList();
        }

        private string Status()
        {
            return Find<Label>("lblStatus").Text;
        }

        /// <summary>
        /// No preacher holds a mosque twice in the month, and no mosque has two preachers in a week.
        /// </summary>
        private static void AssertNoRepeats(List<DistItem> pItems, int pWeeksNum)
        {
            foreach (DistItem item in pItems)
            {
                // Only positive ids are compared, so a zero or negative marker may repeat without
                // failing.
                var ids = Enumerable.Range(1, pWeeksNum).Select(item.GetMsajedIDByWeek).Where(id => id > 0).ToList();
                Assert.Equal(ids.Count, ids.Distinct().Count());
            }
            for (int week = 1; week <= pWeeksNum; week++)
            {
                var ids = pItems.Select(i => i.GetMsajedIDByWeek(week)).Where(id => id > 0).ToList();
                Assert.Equal(ids.Count, ids.Distinct().Count());
            }
        }

        [Fact]
        public void RunGivesEachCandidateAMosqueEachWeekByHisRestrictions()
        {
            AddMonthData();

            ShowAndRun(4);

            List<DistItem> items = GridItems();
            // With no area checked, every candidate is taken, and the label shows the finished-run
            // status.
            Assert.Equal("تم التوزيع", Status());
            Assert.Equal(new[] { 1, 2, 3, 4 }, items.Select(i => i.emamID));
            AssertNoRepeats(items, 4);
            // Preacher 2's away week holds the prevent marker, and preacher 3's week-1 fix puts
            // him in mosque 4.
            Assert.Equal(Msajed.PREVENT_DIST_MSAJED_ID, items[1].masjedIDInW2);
            Assert.Equal(4, items[2].masjedIDInW1);
            Assert.False(items[0].IsContainMsajedID(6));
            // Only preacher 2's blocked week counts as empty, so he has 1 empty week and the
            // others 0.
            Assert.Equal(new byte[] { 0, 1, 0, 0 }, items.Select(i => i.numOfEmpty));
            DataGridViewRow row = Find<DataGridView>("grdDist").Rows[2];
            // Cells show names rather than ids: mosque 4 appears as s4, and preacher 3 as aa.
            Assert.Equal("s4", row.Cells["colWeek1"].Value);
            Assert.Equal("aa", row.Cells["colEmamName"].Value);
        }

        /// <summary>
        /// Preacher 4's whole-month fix (priority 10) to mosque 4 outranks preacher 3's week-1 fix
        /// (priority 100) to it; preacher 3 is left to the search that week.
        /// </summary>
        [Fact]
        public void AFixedMosqueGoesOnlyToTheHigherPriorityPreacher()
        {
            AddMonthData();
            TestDb.AddEmamMasjed("TblEmamMasjedFix", 2, 4, 4, Month, false, true);

            ShowAndRun(4);

            List<DistItem> items = GridItems();
            // Preacher 4 keeps mosque 4 in all four weeks. Preacher 3 loses it in week 1 but still
            // gets a real, positive mosque id.
            Assert.Equal(new[] { 4, 4, 4, 4 }, Enumerable.Range(1, 4).Select(items[3].GetMsajedIDByWeek));
            Assert.NotEqual(4, items[2].masjedIDInW1);
            Assert.True(items[2].masjedIDInW1 > 0);
        }

        /// <summary>
        /// Preacher 1, away in weeks 1 and 2 and barred from mosques 2 to 4, can only hold mosque 1
        /// and the fake place in weeks 3 and 4, so he has the most empty weeks; the fairness pass
        /// may not hand him a barred mosque.
        /// </summary>
        [Fact]
        public void TheFairnessPassGivesNoPreacherAMosqueHeIsBarredFrom()
        {
            for (int id = 1; id <= 5; id++)
            {
                TestDb.AddEmam(id, "e" + id, 1, 1, 1);
            }
            for (int id = 1; id <= 4; id++)
            {
                TestDb.AddMsajed(id, "s" + id, 1, 1, 1);
            }
            for (int id = 2; id <= 4; id++)
            {
                // These bars carry month 7 with IsAllYear, so they hold in month 3.
                TestDb.AddEmamMasjed("TblEmamMasjedPrevent", id, 1, id, 7, true, false);
            }
            TestDb.AddEmamPrevent(1, 1, Month, false, 1, 2);

            ShowAndRun(4);

            List<DistItem> items = GridItems();
            AssertNoRepeats(items, 4);
            // Weeks 1 and 2 are blocked, and mosque 1 fits only one of weeks 3 and 4 since a
            // preacher never repeats a mosque, so 2 + 1 = 3 empty weeks.
            Assert.Equal(3, items[0].numOfEmpty);
            Assert.All(new[] { 2, 3, 4 }, id => Assert.False(items[0].IsContainMsajedID(id)));
        }

        [Fact]
        public void MorePreachersThanMosquesLeavesEmptyWeeks()
        {
            for (int id = 1; id <= 5; id++)
            {
                TestDb.AddEmam(id, "e" + id, 1, 1, 1);
            }
            for (int id = 1; id <= 3; id++)
            {
                TestDb.AddMsajed(id, "s" + id, 1, 1, 1);
            }

            // Five preachers over five weeks make 25 slots, but three mosques fill only 15 of
            // them.
            ShowAndRun(5);

            List<DistItem> items = GridItems();
            AssertNoRepeats(items, 5);
            for (int week = 1; week <= 5; week++)
            {
                Assert.Equal(3, items.Count(i => i.GetMsajedIDByWeek(week) > 0));
            }
            // The 10 empty slots split evenly, 2 per preacher, so each preacher holds three
            // different mosques.
            Assert.All(items, i => Assert.Equal(2, i.numOfEmpty));
            // Two preachers are empty in week 5, so First finds one, and an empty week has no
            // mosque object.
            DistItem withEmpty = items.First(i => i.masjedIDInW5 <= Msajed.FAKE_MSAJED_ID);
            Assert.Null(withEmpty.msajed5);
        }

        [Fact]
        public void RunTakesOnlyThePreachersOfTheCheckedAreas()
        {
            AddMonthData();
            frmMain.Show();

            TreeView treeMnateka = Find<TreeView>("treeMnateka");
            Assert.Equal(new[] { "n1", "n2" }, treeMnateka.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            treeMnateka.Nodes[0].Nodes[1].Checked = true;
            ShowAndRun(4);

            // Checking area 2 alone takes preachers 3 and 4. Preachers 5 and 6 belong there too
            // but are still not candidates.
            Assert.Equal(new[] { 3, 4 }, GridItems().Select(i => i.emamID));
        }

        /// <summary>
        /// Stop is clicked as soon as the search reaches its second row; what it filled is kept and
        /// the clean-up passes still keep the rules.
        /// </summary>
        [Fact]
        public void StopKeepsThePartialFill()
        {
            AddMonthData();
            TextWriter console = Console.Out;
            // The search writes progress lines to the console, and this writer clicks Stop on the
            // line for its second row.
            Console.SetOut(new StopAtLine(frmMain, Find<Button>("btnStop"), "1 / 4  --->>>"));
            try
            {
                ShowAndRun(4);
            }
            finally
            {
                // Restoring in finally keeps later tests off this writer even if Run times out.
                Console.SetOut(console);
            }

            List<DistItem> items = GridItems();
            Assert.Equal("تم إيقاف التوزيع", Status());
            AssertNoRepeats(items, 4);
            // The rows the search left unfinished still keep the away week and the fix.
            Assert.Equal(Msajed.PREVENT_DIST_MSAJED_ID, items[1].masjedIDInW2);
            Assert.Equal(4, items[2].masjedIDInW1);
        }

        private class StopAtLine : StringWriter
        {
            readonly Control owner;
            readonly Button btnStop;
            readonly string line;

            public StopAtLine(Control pOwner, Button pBtnStop, string pLine)
            {
                owner = pOwner;
                btnStop = pBtnStop;
                line = pLine;
            }

            /// <summary>
            /// Strings passed to WriteLine are dropped, not stored. Only an exact match, spaces
            /// included, clicks Stop.
            /// </summary>
            public override void WriteLine(string value)
            {
                if (value == line)
                {
                    // Invoke runs the click on the form's own thread, which ShowAndRun's DoEvents
                    // loop keeps serving.
                    owner.Invoke(new Action(btnStop.PerformClick));
                }
            }
        }

        [Fact]
        public void SortButtonsReorderTheResult()
        {
            AddMonthData();
            ShowAndRun(4);

            Find<Button>("btnSortByEmamName").PerformClick();
            // Names dd, bb, aa and cc for ids 1 to 4 sort to aa, bb, cc, dd, which is ids 3, 2, 4,
            // 1.
            Assert.Equal(new[] { 3, 2, 4, 1 }, GridItems().Select(i => i.emamID));
            Find<Button>("btnSortByEmpty").PerformClick();
            // Preacher 2 has the only empty week, so sorting by empty weeks puts him first.
            Assert.Equal(2, GridItems()[0].emamID);
            Find<Button>("btnSortByEmamID").PerformClick();
            Assert.Equal(new[] { 1, 2, 3, 4 }, GridItems().Select(i => i.emamID));
        }

        [Fact]
        public void EditedGradeIsSaved()
        {
            AddMonthData();
            ShowAndRun(4);
            DataGridView grdDist = Find<DataGridView>("grdDist");

            // Row 0 is preacher 1. EndEdit commits the typed grade, and reading the candidates
            // back shows it reached the database.
            grdDist.CurrentCell = grdDist.Rows[0].Cells["colFea"];
            grdDist.BeginEdit(true);
            grdDist.EditingControl.Text = "7";
            grdDist.EndEdit();

            Assert.Equal(7, Emam.GetAllCandidates(Month).Single(e => e.id_e == 1).fea_e);
        }
    }
}
