/*
 * Checks that sudokuHelper fills a 4 by 5 grid in place with values 1 to 6, never repeating a
 * value in a row or a column.
 */
using System.Linq;
using Xunit;

namespace Mosques.Tests
{
    public class SudokuTests
    {
        [Fact]
        public void FillsTheGridWithNoRepeatInARowOrColumn()
        {
            Sudoku sudoku = new Sudoku(4, 5, 6);
            int[,] puzzle = new int[4, 5];

            // Starting at cell 0,0, a return of 1 is taken as a complete fill.
            Assert.Equal(1, sudoku.sudokuHelper(puzzle, 0, 0));

            for (int r = 0; r < 4; r++)
            {
                var row = Enumerable.Range(0, 5).Select(c => puzzle[r, c]).ToList();
                Assert.All(row, v => Assert.InRange(v, 1, 6));
                Assert.Equal(5, row.Distinct().Count());
            }
            for (int c = 0; c < 5; c++)
            {
                Assert.Equal(4, Enumerable.Range(0, 4).Select(r => puzzle[r, c]).Distinct().Count());
            }
        }
    }
}
