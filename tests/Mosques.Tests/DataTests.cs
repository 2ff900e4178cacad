/*
 * Tests the database loaders against a test database that TestDb.Create builds in the constructor;
 * xUnit makes a new class instance per test, so each test starts from a fresh database. The tests
 * cover candidate selection, area filtering, governorate and area loading, mosque loading and the
 * month loaders.
 */
using System.Linq;
using Xunit;

namespace Mosques.Tests
{
    public class DataTests
    {
        public DataTests()
        {
            TestDb.Create();
        }

        [Fact]
        public void CandidatesLeaveOutNoDisAndWholeMonthUnavailablePreachers()
        {
            // The three values after the name come back as -1 when null, as the asserts below
            // check; the first of them is read back as fea_e.
            TestDb.AddEmam(4, "d", null, null, null);
            TestDb.AddEmam(1, "a", 2, 1, 1);
            TestDb.AddEmam(2, "b", 1, 1, 1, pNoDis: true);
            TestDb.AddEmam(3, "c", 1, 1, 1);
            // Preacher 3 is out for all of month 5, preacher 4 only for month 6, and preacher 1
            // only for week 2 of month 5; preacher 2 is dropped by pNoDis. That leaves 1 and 4,
            // returned by id even though 4 was added first.
            TestDb.AddEmamPrevent(1, 3, 5, true);
            TestDb.AddEmamPrevent(2, 4, 6, true);
            TestDb.AddEmamPrevent(3, 1, 5, false, 2);

            var candidates = Emam.GetAllCandidates(5);

            Assert.Equal(new[] { 1, 4 }, candidates.Select(e => e.id_e));
            Assert.Equal(2, candidates[0].fea_e);
            Assert.Equal(-1, candidates[1].fea_e);
            Assert.Equal(-1, candidates[1].mhfdID);
            Assert.Equal(-1, candidates[1].mntkID);
        }

        [Fact]
        public void CandidatesOfAnAreaAreFilteredByAreaAndMonth()
        {
            TestDb.AddEmam(1, "a", 1, 1, 2);
            TestDb.AddEmam(2, "b", 1, 1, 2);
            TestDb.AddEmam(3, "c", 1, 1, 3);
            // Preacher 2 is out for all of month 3 and preacher 3 sits in area 3, so asking for
            // month 3 and area 2 leaves only preacher 1.
            TestDb.AddEmamPrevent(1, 2, 3, true);

            var candidates = Emam.GetAllByMnatekaID(3, 2);

            Assert.Equal(new[] { 1 }, candidates.Select(e => e.id_e));
        }

        [Fact]
        public void GovernoratesLoadTheirAreas()
        {
            TestDb.Exec("INSERT INTO [tbl_mohafdhat] ([mh_id], [mohafdha]) VALUES (@mh_id, @mohafdha)", 1, "m1");
            // A null governorate name is read back as an empty string; area 12, with a null
            // governorate, reads back with mh_id -1.
            TestDb.Exec("INSERT INTO [tbl_mohafdhat] ([mh_id], [mohafdha]) VALUES (@mh_id, @mohafdha)", 2, null);
            TestDb.Exec("INSERT INTO [tbl_mnatek] ([mn_id], [mh_id], [mnteka]) VALUES (@mn_id, @mh_id, @mnteka)", 10, 1, "n10");
            TestDb.Exec("INSERT INTO [tbl_mnatek] ([mn_id], [mh_id], [mnteka]) VALUES (@mn_id, @mh_id, @mnteka)", 11, 2, "n11");
            TestDb.Exec("INSERT INTO [tbl_mnatek] ([mn_id], [mh_id], [mnteka]) VALUES (@mn_id, @mh_id, @mnteka)", 12, null, "n12");

            var mohafdhatList = Mohafdhat.GetAll();
            // Only the first governorate's areas are loaded, so area 11 is absent from its list.
            mohafdhatList[0].LoadMnatekaList();

            Assert.Equal(new[] { "m1", string.Empty }, mohafdhatList.Select(m => m.mohafdha));
            Assert.Equal(new[] { 10 }, mohafdhatList[0].mnatekaList.Select(m => m.mn_id));
            Assert.Equal(new[] { 1, 2, -1 }, Mnateka.GetAll().Select(m => m.mh_id));
        }

        [Fact]
        public void MosquesLoadWithNullsAsMinusOne()
        {
            // Added as 2 then 1 but returned as s1 first, so rows come back in id order.
            TestDb.AddMsajed(2, "s2", null, null, null);
            TestDb.AddMsajed(1, "s1", 3, 4, 5);

            var msajedList = Msajed.GetAll();

            Assert.Equal(new[] { "s1", "s2" }, msajedList.Select(m => m.msjed));
            Assert.Equal(new[] { 3, 4, 5 }, new[] { msajedList[0].fea_m, msajedList[0].mhfdID, msajedList[0].mntkID });
            Assert.Equal(new[] { -1, -1, -1 }, new[] { msajedList[1].fea_m, msajedList[1].mhfdID, msajedList[1].mntkID });
        }

        [Fact]
        public void MonthLoadersTakeTheMonthsRowsAndAllYearRowsOfAnyMonth()
        {
            TestDb.AddEmamPrevent(1, 1, 3, false, 2);
            TestDb.AddEmamPrevent(2, 1, 4, true);
            TestDb.AddEmamPrevent(3, 2, 3, true);
            foreach (string table in new[] { "TblEmamMasjedPrevent", "TblEmamMasjedFix" })
            {
                TestDb.AddEmamMasjed(table, 1, 1, 10, 3, false, false, 1, 3);
                // For month 3, row 1 matches by month and row 2 by IsAllYear, while row 3 (whole
                // month 7, not all-year) and row 4 (preacher 2) drop out, leaving places 10 and
                // 11.
                TestDb.AddEmamMasjed(table, 2, 1, 11, 7, true, false);
                TestDb.AddEmamMasjed(table, 3, 1, 12, 7, false, true);
                TestDb.AddEmamMasjed(table, 4, 2, 13, 3, false, true);
            }
            Emam emam = new Emam { id_e = 1 };

            emam.LoadEmamPreventListByMonthID(3);
            emam.LoadEmamMasjedPreventListByMonthID(3);
            emam.LoadEmamMasjedFixListByMonthID(3);

            EmamPrevent prevent = Assert.Single(emam.emamPreventList);
            Assert.True(prevent.Week2 && !prevent.Week1 && !prevent.IsAllMonth);
            // These loaders set no order, so the ids are sorted before comparing.
            Assert.Equal(new[] { 10, 11 }, emam.emamMasjedPreventList.Select(p => p.MasjedID).OrderBy(i => i));
            Assert.Equal(new[] { 10, 11 }, emam.emamMasjedFixList.Select(f => f.MasjedID).OrderBy(i => i));
            EmamMasjedPrevent weekly = emam.emamMasjedPreventList.Single(p => p.MasjedID == 10);
            Assert.True(weekly.Week1 && weekly.Week3 && !weekly.Week2 && !weekly.IsAllYear);
            Assert.True(emam.emamMasjedFixList.Single(f => f.MasjedID == 11).IsAllYear);
        }
    }
}
