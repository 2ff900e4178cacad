/*
 * Checks CryptoRandom: that 30000 draws of Next(0, 3) land near 10000 for each value, within 9000
 * to 11000, and that GetNonZeroBytes leaves no zero in a 4096-byte buffer.
 */
using System.Linq;
using Xunit;

namespace Mosques.Tests
{
    /// <summary>
    /// The generator behind every shuffle of the distribution and of Sudoku.
    /// </summary>
    public class CryptoRandomTests
    {
        [Fact]
        public void NextDrawsEachValueOfTheRangeEquallyOften()
        {
            CryptoRandom rand = new CryptoRandom();
            int[] counts = new int[3];

            for (int i = 0; i < 30000; i++)
            {
                // Any draw of 3 would index past the array and throw.
                counts[rand.Next(0, 3)]++;
            }

            Assert.All(counts, c => Assert.InRange(c, 9000, 11000));
        }

        [Fact]
        public void NonZeroBytesHoldNoZero()
        {
            byte[] data = new byte[4096];

            new CryptoRandom().GetNonZeroBytes(data);

            Assert.DoesNotContain((byte)0, data);
        }
    }
}
