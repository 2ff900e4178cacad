/*
 * Holds one row of a monthly distribution: up to five week slots of place ids, the matching place
 * objects for display, and per-week numbers kept alongside. The indexer maps a 0-based grid column
 * to a 1-based week, and both accessors accept only weeks 1 to 5, throwing for anything else.
 */
using System;

namespace Mosques
{
    /// <summary>
    /// One preacher's row of the month: the place id held in each week (0 empty), the place
    /// objects filled for display, and the counters the clean-up passes read.
    /// </summary>
    public class DistItem
    {
        public int emamID;
        /// <summary>
        /// Must be set before emamName is read, since that property reads straight through it.
        /// </summary>
        public Emam emam;

        /// <summary>
        /// Reached by week number through GetMsajedIDByWeek, SetMsajedValueByWeek and the indexer;
        /// the fifth slot exists even when a month uses four weeks.
        /// </summary>
        public int masjedIDInW1;
        public int masjedIDInW2;
        public int masjedIDInW3;
        public int masjedIDInW4;
        public int masjedIDInW5;

        /// <summary>
        /// Set apart from the id slots; changing an id through SetMsajedValueByWeek leaves the
        /// object of that week unchanged.
        /// </summary>
        public Msajed msajed1;
        public Msajed msajed2;
        public Msajed msajed3;
        public Msajed msajed4;
        public Msajed msajed5;

        public byte numOfEmpty;
        public bool hasRepeat;

        /// <summary>
        /// Three numbers per week, numbered like the week slots; nothing in this class reads or
        /// writes them.
        /// </summary>
        public int m1Mohafada, m1Mnateka, m1Fea;
        public int m2Mohafada, m2Mnateka, m2Fea;
        public int m3Mohafada, m3Mnateka, m3Fea;
        public int m4Mohafada, m4Mnateka, m4Fea;
        public int m5Mohafada, m5Mnateka, m5Fea;

        public string emamName
        {
            // Throws a NullReferenceException when emam is null.
            get { return emam.E_name; }
        }

        /// <summary>
        /// The place id of a week column, 0-based: column 0 is week 1.
        /// </summary>
        public int this[int column]
        {
            // Example: this[0] reads masjedIDInW1 and this[4] reads masjedIDInW5, while this[5]
            // asks for week 6 and throws.
            get { return GetMsajedIDByWeek(column + 1); }
            set { SetMsajedValueByWeek(value, column + 1); }
        }

        public int GetMsajedIDByWeek(int pWeek)
        {
            switch (pWeek)
            {
                case 1: return masjedIDInW1;
                case 2: return masjedIDInW2;
                case 3: return masjedIDInW3;
                case 4: return masjedIDInW4;
                case 5: return masjedIDInW5;
            }
            // Reached for every week outside 1 to 5, including 0.
            throw new Exception("week Value " + pWeek + " Is not Valid.");
        }

        public void SetMsajedValueByWeek(int pValue, int pWeek)
        {
            switch (pWeek)
            {
                case 1: masjedIDInW1 = pValue; break;
                case 2: masjedIDInW2 = pValue; break;
                case 3: masjedIDInW3 = pValue; break;
                case 4: masjedIDInW4 = pValue; break;
                case 5: masjedIDInW5 = pValue; break;
                // An out-of-range week throws before any slot is written.
                default: throw new Exception("week Value " + pWeek + " Is not Valid.");
            }
        }

        public bool IsContainMsajedID(int pMsajedID)
        {
            // All five slots are compared whatever the month's week count, so passing 0 returns
            // true whenever any week is empty.
            return masjedIDInW1 == pMsajedID || masjedIDInW2 == pMsajedID || masjedIDInW3 == pMsajedID ||
                   masjedIDInW4 == pMsajedID || masjedIDInW5 == pMsajedID;
        }
    }
}
