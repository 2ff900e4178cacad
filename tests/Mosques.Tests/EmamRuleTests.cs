/*
 * Tests how a preacher's restriction and fix rows are sorted by month and week. Each Fill call
 * builds an array with one list per week of the given month, and the time queries are asked after
 * it. The fix filter and its priority look at one month and week at a time. Only the fix-flag test
 * uses the database; the others set the lists in memory, so a Fill has to follow any list change
 * it should see.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Mosques.Tests
{
    public class EmamRuleTests
    {
        [Fact]
        public void UnavailableWeeksGoIntoTheirWeekBucketsOfTheMonthOnly()
        {
            Emam emam = new Emam();
            emam.emamPreventList = new List<EmamPrevent>
            {
                new EmamPrevent { MonthID = 3, Week2 = true, Week5 = true },
                new EmamPrevent { MonthID = 4, IsAllMonth = true },
            };

            // For month 3 over 4 weeks, the Week2 row lands only in the second list. Its Week5
            // flag has no list to go into, and the month-4 row is left out, giving counts 0, 1, 0,
            // 0.
            emam.FillEmamPreventList_arr_FromHisList(3, 4);

            Assert.Equal(new[] { 0, 1, 0, 0 }, emam.emamPreventList_arr.Select(l => l.Count));
            Assert.False(emam.IsEmamPreventedInTime(3, 1));
            Assert.True(emam.IsEmamPreventedInTime(3, 2));

            // Refilling for 5 weeks builds a new array. The whole-month row joins every list and
            // the Week5 flag now has a list, giving 1, 2, 1, 1, 2.
            emam.emamPreventList.Add(new EmamPrevent { MonthID = 3, IsAllMonth = true });
            emam.FillEmamPreventList_arr_FromHisList(3, 5);

            Assert.Equal(new[] { 1, 2, 1, 1, 2 }, emam.emamPreventList_arr.Select(l => l.Count));
            Assert.True(emam.IsEmamPreventedInTime(3, 5));
        }

        [Fact]
        public void MosqueBarsApplyAllYearOrInTheirMonthAndWeek()
        {
            Emam emam = new Emam();
            emam.emamMasjedPreventList = new List<EmamMasjedPrevent>
            {
                new EmamMasjedPrevent { MasjedID = 10, MonthID = 7, IsAllYear = true },
                new EmamMasjedPrevent { MasjedID = 11, MonthID = 7, IsAllMonth = true },
                new EmamMasjedPrevent { MasjedID = 12, MonthID = 3, Week3 = true },
            };

            // The IsAllYear row counts in every week although its MonthID is 7. The month-7
            // IsAllMonth row is left out, and the Week3 row goes only into the third list.
            emam.FillEmamMsajedPreventList_arr_FromHisList(3, 5);

            Assert.Equal(new[] { 1, 1, 2, 1, 1 }, emam.emamMasjedPreventList_arr.Select(l => l.Count));
            Assert.True(emam.IsEmamPrevented_from_Msajed_InTime(10, 3, 5));
            Assert.False(emam.IsEmamPrevented_from_Msajed_InTime(11, 3, 1));
            Assert.True(emam.IsEmamPrevented_from_Msajed_InTime(12, 3, 3));
            Assert.False(emam.IsEmamPrevented_from_Msajed_InTime(12, 3, 2));
        }

        [Fact]
        public void FixesApplyInTheirWeekAndAllYearFixesComeFirst()
        {
            Emam emam = new Emam();
            emam.emamMasjedFixList = new List<EmamMasjedFix>
            {
                new EmamMasjedFix { MasjedID = 10, MonthID = 3, IsAllMonth = true },
                new EmamMasjedFix { MasjedID = 11, MonthID = 7, IsAllYear = true },
                new EmamMasjedFix { MasjedID = 12, MonthID = 3, Week2 = true },
                new EmamMasjedFix { MasjedID = 13, MonthID = 4, Week1 = true },
            };

            // Month 3 week 1 keeps the whole-month fix to 10 and the all-year fix to 11, in list
            // order. With an all-year fix present, the priority is 0.
            emam.Fill_FilteredEmamMasjedFixList(3, 1);
            Assert.Equal(new[] { 10, 11 }, emam.filteredEmamMasjedFixList.Select(f => f.MasjedID));
            emam.FillFixPiority();
            Assert.Equal(0, emam.fixPriority);

            emam.Fill_FilteredEmamMasjedFixList(4, 2);
            Assert.Equal(new[] { 11 }, emam.filteredEmamMasjedFixList.Select(f => f.MasjedID));

            // With the all-year fix gone, month 3 week 2 keeps the whole-month and week-2 fixes
            // and gets 10. Month 4 week 1 keeps only a week fix and gets 100.
            emam.emamMasjedFixList.RemoveAt(1);
            emam.Fill_FilteredEmamMasjedFixList(3, 2);
            Assert.Equal(new[] { 10, 12 }, emam.filteredEmamMasjedFixList.Select(f => f.MasjedID));
            emam.FillFixPiority();
            Assert.Equal(10, emam.fixPriority);

            emam.Fill_FilteredEmamMasjedFixList(4, 1);
            emam.FillFixPiority();
            Assert.Equal(100, emam.fixPriority);
        }

        [Fact]
        public void FixWeekFlagsMarkEveryWeekForAWholeMonthFix()
        {
            // Preacher 1's row flags weeks 1 and 3. Preacher 2 has a week-2 row and a whole-month
            // row, all in month 3.
            TestDb.Create();
            TestDb.AddEmamMasjed("TblEmamMasjedFix", 1, 1, 10, 3, false, false, 1, 3);
            TestDb.AddEmamMasjed("TblEmamMasjedFix", 2, 2, 10, 3, false, false, 2);
            TestDb.AddEmamMasjed("TblEmamMasjedFix", 3, 2, 11, 3, false, true);
            Emam weekly = new Emam { id_e = 1 };
            Emam wholeMonth = new Emam { id_e = 2 };

            weekly.LoadEmamMasjedFixListByMonthID(3);
            wholeMonth.LoadEmamMasjedFixListByMonthID(3);

            Assert.Equal(new[] { true, false, true, false, false }, weekly.emamMsajedFix_arr);
            // The whole-month row sets all five flags, whatever the other row flags.
            Assert.Equal(new[] { true, true, true, true, true }, wholeMonth.emamMsajedFix_arr);
        }

        [Fact]
        public void MosqueScoreRewardsSameAreaAndGrade()
        {
            // Each score is stored in the mosque's Mohafada_Fea_Value byte, so a later call on the
            // same mosque overwrites it.
            Emam emam = new Emam { mhfdID = 1, mntkID = 2, fea_e = 3 };
            Msajed same = new Msajed { mhfdID = 1, mntkID = 2, fea_m = 3 };
            Msajed lower = new Msajed { mhfdID = 1, mntkID = 5, fea_m = 2 };
            Msajed higher = new Msajed { mhfdID = 9, mntkID = 2, fea_m = 4 };

            emam.Calc_Mohafada_Fea_Value_For_Msajed(same, true, true);
            emam.Calc_Mohafada_Fea_Value_For_Msajed(lower, true, true);
            emam.Calc_Mohafada_Fea_Value_For_Msajed(higher, true, true);
            Assert.Equal(new byte[] { 40, 15, 20 }, new[] { same.Mohafada_Fea_Value, lower.Mohafada_Fea_Value, higher.Mohafada_Fea_Value });

            // Turning either flag off drops both scores to 10, replacing the earlier 40 and 15.
            emam.Calc_Mohafada_Fea_Value_For_Msajed(same, false, true);
            emam.Calc_Mohafada_Fea_Value_For_Msajed(lower, true, false);
            Assert.Equal(new byte[] { 10, 10 }, new[] { same.Mohafada_Fea_Value, lower.Mohafada_Fea_Value });
        }
    }
}
