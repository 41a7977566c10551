/*
 * Keeps a five-in-a-row game board as a static grid of integer marks and plays the machine's side
 * against a person. SetPerson writes the person's mark and checks whether it completed a line.
 * Evaluate then scores every candidate cell, writes the machine's mark on a randomly chosen best
 * cell, checks that move the same way and returns it. Scoring slides five-cell windows through
 * each cell along four line directions, once for each side, so a cell gains both for building the
 * machine's lines and for cutting into the person's. Results reach the caller through the static
 * Done event, and Clear resets the grid between games.
 */
namespace KrestikNolik
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    /// <summary>
    /// All state is static, so one board is shared by every caller in the process.
    /// </summary>
    public static class Algorithm
    {
        /// <summary>
        /// Raised with the mark constant of the side that just completed five in a row, or with 0
        /// when Evaluate finds no candidate cell; it fires only while a handler is attached.
        /// </summary>
        public static event Action<int> Done;

        /// <summary>
        /// Indexed [row, column]; this class writes only INITIAL_KAR_INT, PERSON_KAR_INT or
        /// MACHIN_KAR_INT into it.
        /// </summary>
        private static int[,] _fieldsArray;

        /// <summary>
        /// Fills the grid once with the initial value, the same loop Clear repeats, so the board is
        /// ready before the first call.
        /// </summary>
        static Algorithm()
        {
            _fieldsArray = new int[Constants.VERTICAL_FIELDS_COUNT,
                Constants.HORIZONTAL_FIELDS_COUNT];
            for (int i = 0; i < Constants.VERTICAL_FIELDS_COUNT; i++)
            {
                for (int j = 0; j < Constants.HORIZONTAL_FIELDS_COUNT; j++)
                {
                    _fieldsArray[i, j] = Constants.INITIAL_KAR_INT;
                }
            }
        }

        /// <summary>
        /// Resets every cell in place; the array is reused rather than reallocated, and Done is not
        /// raised.
        /// </summary>
        public static void Clear()
        {
            for (int i = 0; i < Constants.VERTICAL_FIELDS_COUNT; i++)
            {
                for (int j = 0; j < Constants.HORIZONTAL_FIELDS_COUNT; j++)
                {
                    _fieldsArray[i, j] = Constants.INITIAL_KAR_INT;
                }
            }
        }

        /// <summary>
        /// Does not check that the cell is free or in range; an index outside the grid throws. The
        /// win check runs right after the write, so Done can fire before this returns.
        /// </summary>
        public static void SetPerson(Int32 row, Int32 column)
        {
            _fieldsArray[row, column] = Constants.PERSON_KAR_INT;
            CheckKars(row, column, false);
        }

        /// <summary>
        /// Chooses the machine's move and also writes it to the board, so callers must not place it
        /// again; the returned Point carries the row in X and the column in Y.
        /// </summary>
        public static Point Evaluate()
        {
            Random random = new Random(DateTime.Now.Millisecond);
            List<Point> pointList = new List<Point>();
            Int32 mostValuablePoints = 0;
            Int32 actualPoints = 0;
            Int32 enableCounter = 0;

            for (int i = 0; i < Constants.VERTICAL_FIELDS_COUNT; i++)
            {
                for (int j = 0; j < Constants.HORIZONTAL_FIELDS_COUNT; j++)
                {
                    // Only cells with a non-negative value are candidates, and only they are
                    // counted in enableCounter.
                    if (_fieldsArray[i, j] >= 0)
                    {
                        // The forMachin true terms rate the machine's own lines through this cell
                        // and the false terms rate the person's, so attacking and blocking value
                        // add up in one score.
                        actualPoints = EvaluateHorizontal(i, j, true)
                            + EvaluateHorizontal(i, j, false)
                            + EvaluateVertical(i, j, true)
                            + EvaluateVertical(i, j, false)
                            + EvaluateLeftToRightDiaganal(i, j, true)
                            + EvaluateLeftToRightDiaganal(i, j, false)
                            + EvaluateRightToLeftDiaganal(i, j, true)
                            + EvaluateRightToLeftDiaganal(i, j, false);

                        // Keeps every cell tied for the highest score, and a new maximum discards
                        // earlier ties. Because the maximum starts at 0, cells scoring exactly 0
                        // still tie and join the list.
                        if (mostValuablePoints < actualPoints)
                        {
                            mostValuablePoints = actualPoints;
                            pointList.Clear();
                            pointList.Add(new Point(i, j));
                        }
                        else if (mostValuablePoints == actualPoints)
                        {
                            pointList.Add(new Point(i, j));
                        }

                        enableCounter++;
                    }
                }
            }

            // When no cell has a non-negative value, Done(0) is raised and a default point (0, 0)
            // is returned without writing to the board.
            if (enableCounter == 0)
            {
                if (Done != null)
                {
                    Done(0);
                }
                return new Point();
            }
            else
            {
                // Picks uniformly among the tied best cells; for example, with three ties Next(0,
                // 3) returns 0, 1 or 2.
                Int32 randVar = random.Next(0, pointList.Count);
                _fieldsArray[(Int32)pointList[randVar].X,
                    (Int32)pointList[randVar].Y] = Constants.MACHIN_KAR_INT;
                // Runs after the mark is written so the new cell takes part in the win check; Done
                // may fire before the point is returned.
                CheckKars((Int32)pointList[randVar].X,
                    (Int32)pointList[randVar].Y, true);
                return pointList[randVar];
            }
        }

        /// <summary>
        /// Scores the column through (row, column) for one side. With forMachin true it counts the
        /// machine's marks in every five-cell window that contains the cell and holds no person
        /// mark; with false it does the reverse.
        /// </summary>
        private static Int32 EvaluateVertical(Int32 row, Int32 column,
            bool forMachin)
        {
            Int32 upCount = 0;
            Int32 downCount = 0;
            Int32 windowCount = 0;
            Int32 oneDirKarCount = 0;
            Int32 points = 0;
            Int32 analizedKar;
            Int32 opponent;
            if (forMachin == true)
            {
                analizedKar = Constants.PERSON_KAR_INT;
                opponent = Constants.MACHIN_KAR_INT;
            }
            else
            {
                analizedKar = Constants.MACHIN_KAR_INT;
                opponent = Constants.PERSON_KAR_INT;
            }
            // Walks up at most four cells, stopping at the edge or at a blocking mark, so upCount
            // ends between 0 and 4.
            for (Int32 i = row - 1, j = 0; i >= 0 &&
                j < 5 - 1 && _fieldsArray[i, column] != analizedKar; j++, i--)
            {
                upCount++;
            }

            for (Int32 i = row + 1, j = 0; i < Constants.VERTICAL_FIELDS_COUNT &&
                j < 5 - 1 && _fieldsArray[i, column] != analizedKar; j++, i++)
            {
                downCount++;
            }

            // A span of upCount + downCount + 1 cells fits that many minus four windows of five.
            // For example, upCount 2 and downCount 4 give 6 - 3 = 3 windows, starting at row - 2,
            // row - 1 and row. At 0 the loop below runs no times, and a negative value returns at
            // once.
            windowCount = upCount + downCount - (5 - 2);
            if (windowCount < 0)
            {
                return points;
            }

            for (Int32 i = row - upCount; i < windowCount + row - upCount; i++)
            {
                oneDirKarCount = 0;
                for (Int32 j = i; j < 5 + i; j++)
                {
                    if (_fieldsArray[j, column] == opponent)
                    {
                        oneDirKarCount++;
                    }
                }

                // Maps the mark count plus one to a weight: an empty window adds ONE_KAR and four
                // marks add FIVE_KAR. A count of five gives 6, which matches no case, so nothing
                // is added.
                switch (oneDirKarCount + 1)
                {
                    case 1:
                        points += Constants.ONE_KAR;
                        break;
                    case 2:
                        points += Constants.TWO_KAR;
                        break;
                    case 3:
                        points += Constants.THREE_KAR;
                        break;
                    case 4:
                        points += Constants.FOUR_KAR;
                        break;
                    case 5:
                        points += Constants.FIVE_KAR;
                        break;
                }
            }

            return points;
        }

        /// <summary>
        /// Same scoring as EvaluateVertical, but along the row, with leftCount and rightCount
        /// bounding the open span to the left and right of the column.
        /// </summary>
        private static Int32 EvaluateHorizontal(Int32 row, Int32 column,
            bool forMachin)
        {
            Int32 leftCount = 0;
            Int32 rightCount = 0;
            Int32 windowCount = 0;
            Int32 oneDirKarCount = 0;
            Int32 points = 0;
            Int32 analizedKar;
            Int32 opponent;
            if (forMachin == true)
            {
                analizedKar = Constants.PERSON_KAR_INT;
                opponent = Constants.MACHIN_KAR_INT;
            }
            else
            {
                analizedKar = Constants.MACHIN_KAR_INT;
                opponent = Constants.PERSON_KAR_INT;
            }
            for (Int32 i = column - 1, j = 0; i >= 0 &&
                j < 5 - 1 && _fieldsArray[row, i] != analizedKar; j++, i--)
            {
                leftCount++;
            }

            for (Int32 i = column + 1, j = 0; i < Constants.HORIZONTAL_FIELDS_COUNT &&
                j < 5 - 1 && _fieldsArray[row, i] != analizedKar; j++, i++)
            {
                rightCount++;
            }

            windowCount = leftCount + rightCount - (5 - 2);
            if (windowCount < 0)
            {
                return points;
            }

            // Windows start at column - leftCount and move right one cell at a time, each covering
            // columns i to i + 4 of this row.
            for (Int32 i = column - leftCount; i < windowCount + column - leftCount; 
                i++)
            {
                oneDirKarCount = 0;
                for (Int32 j = i; j < 5 + i; j++)
                {
                    if (_fieldsArray[row, j] == opponent)
                    {
                        oneDirKarCount++;
                    }
                }

                switch (oneDirKarCount + 1)
                {
                    case 1:
                        points += Constants.ONE_KAR;
                        break;
                    case 2:
                        points += Constants.TWO_KAR;
                        break;
                    case 3:
                        points += Constants.THREE_KAR;
                        break;
                    case 4:
                        points += Constants.FOUR_KAR;
                        break;
                    case 5:
                        points += Constants.FIVE_KAR;
                        break;
                }
            }
            return points;
        }

        /// <summary>
        /// Same scoring along the diagonal from upper left to lower right; leftCount steps up-left
        /// and rightCount steps down-right.
        /// </summary>
        private static Int32 EvaluateLeftToRightDiaganal(Int32 row, Int32 column, bool forMachin)
        {
            Int32 leftCount = 0;
            Int32 rightCount = 0;
            Int32 windowCount = 0;
            Int32 oneDirKarCount = 0;
            Int32 points = 0;
            Int32 analizedKar;
            Int32 opponent;
            if (forMachin == true)
            {
                analizedKar = Constants.PERSON_KAR_INT;
                opponent = Constants.MACHIN_KAR_INT;
            }
            else
            {
                analizedKar = Constants.MACHIN_KAR_INT;
                opponent = Constants.PERSON_KAR_INT;
            }
            for (Int32 i = row - 1, j = column - 1, k = 0; 
                i >= 0 && j >= 0 && k < 5 - 1 && 
                _fieldsArray[i, j] != analizedKar; k++, i--, j--)
            {
                leftCount++;
            }

            for (Int32 i = row + 1, j = column + 1, k = 0; 
                i < Constants.VERTICAL_FIELDS_COUNT &&
                j < Constants.HORIZONTAL_FIELDS_COUNT &&
                k < 5 - 1 && _fieldsArray[i, j] != analizedKar; k++, i++, j++)
            {
                rightCount++;
            }

            windowCount = leftCount + rightCount - (5 - 2);
            if (windowCount < 0)
            {
                return points;
            }

            // Row and column advance together, so both bounds stop after the same windowCount
            // windows; each window covers five cells down-right from (i, j).
            for (Int32 i = row - leftCount, j = column - leftCount; 
                i < windowCount + row - leftCount &&
                j < windowCount + column - leftCount; i++, j++)
            {
                oneDirKarCount = 0;
                for (Int32 k = i, l = j; k < 5 + i 
                    && l < 5 + j; k++, l++)
                {
                    if (_fieldsArray[k, l] == opponent)
                    {
                        oneDirKarCount++;
                    }
                }

                switch (oneDirKarCount + 1)
                {
                    case 1:
                        points += Constants.ONE_KAR;
                        break;
                    case 2:
                        points += Constants.TWO_KAR;
                        break;
                    case 3:
                        points += Constants.THREE_KAR;
                        break;
                    case 4:
                        points += Constants.FOUR_KAR;
                        break;
                    case 5:
                        points += Constants.FIVE_KAR;
                        break;
                }
            }

            return points;
        }

        /// <summary>
        /// Same scoring along the diagonal from upper right to lower left; here leftCount steps up
        /// and right, and rightCount steps down and left.
        /// </summary>
        private static Int32 EvaluateRightToLeftDiaganal(Int32 row, Int32 column, bool forMachin)
        {
            Int32 leftCount = 0;
            Int32 rightCount = 0;
            Int32 windowCount = 0;
            Int32 oneDirKarCount = 0;
            Int32 points = 0;
            Int32 analizedKar;
            Int32 opponent;
            if (forMachin == true)
            {
                analizedKar = Constants.PERSON_KAR_INT;
                opponent = Constants.MACHIN_KAR_INT;
            }
            else
            {
                analizedKar = Constants.MACHIN_KAR_INT;
                opponent = Constants.PERSON_KAR_INT;
            }
            for (Int32 i = row - 1, j = column + 1, k = 0;
                i >= 0 && j < Constants.HORIZONTAL_FIELDS_COUNT && k < 5 - 1 &&
                _fieldsArray[i, j] != analizedKar; k++, i--, j++)
            {
                leftCount++;
            }

            for (Int32 i = row + 1, j = column - 1, k = 0;
                i < Constants.VERTICAL_FIELDS_COUNT &&
                j >= 0 && k < 5 - 1 && _fieldsArray[i, j] != analizedKar; k++, i++, j--)
            {
                rightCount++;
            }

            windowCount = leftCount + rightCount - (5 - 2);
            if (windowCount < 0)
            {
                return points;
            }

            // The first window starts leftCount cells up-right of the cell, and each later one
            // moves one cell down-left. The column bound j > column + leftCount - windowCount
            // stops after windowCount windows, matching the row bound.
            for (Int32 i = row - leftCount, j = column + leftCount; 
                i < windowCount + row - leftCount &&
                j > column + leftCount - windowCount; i++, j--)
            {
                oneDirKarCount = 0;
                // Inside a window the row rises while the column falls, covering five cells toward
                // the lower left.
                for (Int32 k = i, l = j; k < 5 + i 
                    && l > j - 5; k++, l--)
                {
                    if (_fieldsArray[k, l] == opponent)
                    {
                        oneDirKarCount++;
                    }
                }

                switch (oneDirKarCount + 1)
                {
                    case 1:
                        points += Constants.ONE_KAR;
                        break;
                    case 2:
                        points += Constants.TWO_KAR;
                        break;
                    case 3:
                        points += Constants.THREE_KAR;
                        break;
                    case 4:
                        points += Constants.FOUR_KAR;
                        break;
                    case 5:
                        points += Constants.FIVE_KAR;
                        break;
                }
            }

            return points;
        }

        /// <summary>
        /// Decides whether the mark just placed at (row, column) completes a line. For each of the
        /// four lines it counts that side's own consecutive marks outward in both directions, at
        /// most four each way.
        /// </summary>
        private static void CheckKars(int row, int column, bool forMachin)
        {
            Int32 leftCount = 0;
            Int32 rightCount = 0;
            Int32 upCount = 0;
            Int32 downCount = 0;
            Int32 upLeftCount = 0;
            Int32 downRightCount = 0;
            Int32 upRightCount = 0;
            Int32 downLeftCount = 0;
            Int32 analizedKar;

            if (forMachin == true)
            {
                analizedKar = Constants.MACHIN_KAR_INT;
            }
            else
            {
                analizedKar = Constants.PERSON_KAR_INT;
            }

            for (Int32 i = row - 1, j = 0; i >= 0 &&
                j < 5 - 1
                && _fieldsArray[i, column] == analizedKar; j++, i--)
            {
                upCount++;
            }

            for (Int32 i = row + 1, j = 0; i < Constants.VERTICAL_FIELDS_COUNT &&
                j < 5 - 1
                && _fieldsArray[i, column] == analizedKar; j++, i++)
            {
                downCount++;
            }

            // The two runs plus the placed cell make five only when their sum is exactly four. For
            // example, two above and two below is a win, while three and three sum to six and do
            // not raise Done here. With no handler attached, the check moves on to the next line.
            if (upCount + downCount == 5 - 1 && 
                Done != null)
            {
                Done(analizedKar);
                return;
            }

            // Each later line is checked only if an earlier one did not already raise Done, since
            // the first completed line returns at once.
            for (Int32 i = column - 1, j = 0; i >= 0 &&
                j < 5 - 1
                && _fieldsArray[row, i] == analizedKar; j++, i--)
            {
                leftCount++;
            }

            for (Int32 i = column + 1, j = 0; i < Constants.HORIZONTAL_FIELDS_COUNT
                && j < 5 - 1
                && _fieldsArray[row, i] == analizedKar; j++, i++)
            {
                rightCount++;
            }

            if (leftCount + rightCount == 5 - 1 && 
                Done != null)
            {
                Done(analizedKar);
                return;
            }

            for (Int32 i = row - 1, j = column - 1, k = 0;
                i >= 0 && j >= 0 && k < 5 - 1
                && _fieldsArray[i, j] == analizedKar; k++, i--, j--)
            {
                upLeftCount++;
            }

            for (Int32 i = row + 1, j = column + 1, k = 0;
                i < Constants.VERTICAL_FIELDS_COUNT && 
                j < Constants.HORIZONTAL_FIELDS_COUNT &&
                k < 5 - 1
                && _fieldsArray[i, j] == analizedKar; k++, i++, j++)
            {
                downRightCount++;
            }

            if (upLeftCount + downRightCount == 5 - 1 && 
                Done != null)
            {
                Done(analizedKar);
                return;
            }

            for (Int32 i = row - 1, j = column + 1, k = 0;
                i >= 0 && j < Constants.HORIZONTAL_FIELDS_COUNT && 
                k < 5 - 1
                && _fieldsArray[i, j] == analizedKar; k++, i--, j++)
            {
                upRightCount++;
            }

            for (Int32 i = row + 1, j = column - 1, k = 0;
                i < Constants.VERTICAL_FIELDS_COUNT && j >= 0 
                && k < 5 - 1
                && _fieldsArray[i, j] == analizedKar; k++, i++, j--)
            {
                downLeftCount++;
            }

            if (upRightCount + downLeftCount == 5 - 1 && 
                Done != null)
            {
                Done(analizedKar);
                return;
            }
        }
    }
}
