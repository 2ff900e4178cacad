/*
 * Fills a rows-by-cols grid by recursive backtracking so that no number from 1 to maxNum repeats
 * in any row or column; no boxes are checked. The constructor shuffles 1..maxNum once, and
 * sudokuHelper tries candidates in that order at every cell, so each instance yields a different
 * fill. Zero marks an empty cell, and nonzero cells are kept as given. bestRow and bestCol record
 * the furthest position reached. Setting IsStop makes pending calls return 1, which ends the
 * search.
 */
using System;

namespace Mosques
{
   public  class Sudoku
    {
       public int rows;
       public int cols;
       public int maxNum;
       public bool IsStop;

       int[] randArr;

       public int bestRow;
       public int bestCol ;

       public Sudoku(int pRows, int pCols, int pMaxNum)
       {
           rows = pRows;
           cols = pCols;
           maxNum = pMaxNum;

           randArr = new int[pMaxNum];
           
           for (int i = 0; i < pMaxNum; i++)
           {
               randArr[i] = i + 1;
           }
           
           ShuffleRandArr();
       }

       private void ShuffleRandArr()
       {
           Console.WriteLine("Shuffle Rows ....");
           CryptoRandom rand = new CryptoRandom();

           var n = randArr.Length;
           // Fisher–Yates shuffle: with maxNum 4, n steps through 3, 2 and 1, and each step swaps
           // position n with a random k in 0..n.
           while (n > 1)
           {
               n--;

               int k = rand.Next(n + 1);

               var value = randArr[k];
               randArr[k] = randArr[n];
               randArr[n] = value;
           }
       }


       /// <summary>
       /// Returns 1 when number is absent from both the column and the row, otherwise 0. The target
       /// cell is still zero during the check.
       /// </summary>
       private int isValid(int number, int[,] puzzle, int row,  int column)
       {
           int i = 0;

           for (i = 0; i < rows; i++)
           {
               if (puzzle[i, column] == number) return 0;
           }
           for (i = 0; i < cols; i++)
           {
               if (puzzle[row, i] == number) return 0;
           }
           return 1;
       }

       public int sudokuHelper(int[,] puzzle, int row, int column)
       {
           if (IsStop == true)
           {
               // Reports success even though the grid may be only partly filled.
               return 1;
           }


           if (row > bestRow)
           {
               bestRow = row;
               Console.WriteLine(row + " , " + column);
           }
           if (column > bestCol)
           {
               bestCol = column;
           }


           int i = 1; //counter

           // Reaching row == rows means every row was filled, so the grid is complete.
           if (rows == row) return 1;

           if (puzzle[row, column] != 0)
           {
               if (column == cols - 1)
               {
                   if (sudokuHelper(puzzle, row + 1, 0) !=0)
                       return 1; //there is a solution
               }
               else
               {
                   if (sudokuHelper(puzzle, row, column + 1) != 0)
                       return 1; //there is a solution
               }
               return 0; //no solution was found
           }

           while (i <= maxNum)
           {
               int randVal = randArr[i - 1];
               if (isValid(randVal, puzzle, row, column)!=0)
               {
                   puzzle[row, column] = randVal;

                   if (column == cols - 1)
                   {
                       if (sudokuHelper(puzzle, row + 1, 0) != 0)
                           return 1; //there is a solution
                   }
                   else
                   {
                       if (sudokuHelper(puzzle, row, column + 1) != 0)
                           return 1; //there is a solution
                   }
                   // Clears the failed value before the next candidate so later isValid checks do
                   // not see it.
                   puzzle[row, column] = 0;
               }
               i++;
           }
           return 0;
       }


    }
}
