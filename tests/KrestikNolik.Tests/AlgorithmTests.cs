/*
 * Tests the static Algorithm directly and collects in _done each value it raises through Done.
 * Five player stones in a line report -1 only with the fifth, Evaluate blocks an open four, and a
 * full board reports 0. Algorithm keeps its board between calls, so each test clears it and
 * attaches its handler first, and Dispose undoes both.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Xunit;

namespace KrestikNolik.Tests
{
    public class AlgorithmTests : IDisposable
    {
        private readonly List<int> _done = new List<int>();

        public AlgorithmTests()
        {
            Algorithm.Clear();
            Algorithm.Done += _done.Add;
        }

        public void Dispose()
        {
            Algorithm.Done -= _done.Add;
            Algorithm.Clear();
        }

        [Theory]
        [InlineData(0, 1)]
        [InlineData(1, 0)]
        [InlineData(1, 1)]
        [InlineData(1, -1)]
        public void FiveInARowInEachDirectionIsThePlayersWin(int rowStep, int columnStep)
        {
            foreach (int i in new[] { -2, -1, 1, 2 })
            {
                // The offsets leave (7,7) empty. With steps (1,-1) the stones go to (5,9), (6,8),
                // (8,6) and (9,5).
                Algorithm.SetPerson(7 + i * rowStep, 7 + i * columnStep);
            }
            Assert.Empty(_done);
            Algorithm.SetPerson(7, 7);
            Assert.Equal(new[] { -1 }, _done);
        }

        [Fact]
        public void EvaluateBlocksThePlayersFour()
        {
            for (int column = 5; column < 9; column++)
            {
                Algorithm.SetPerson(5, column);
            }
            Point move = Algorithm.Evaluate();
            // The four stones fill row 5, columns 5 to 8, so the only blocking points are columns
            // 4 and 9.
            Assert.Equal(5, move.X);
            Assert.Contains(move.Y, new double[] { 4, 9 });
        }

        [Fact]
        public void AFullBoardIsADraw()
        {
            for (int i = 0; i < Constants.VERTICAL_FIELDS_COUNT * Constants.HORIZONTAL_FIELDS_COUNT; i++)
            {
                Algorithm.SetPerson(i / Constants.HORIZONTAL_FIELDS_COUNT, i % Constants.HORIZONTAL_FIELDS_COUNT);
            }
            // Filling the board with player stones may already raise Done, so only what Evaluate
            // raises is kept.
            _done.Clear();
            Algorithm.Evaluate();
            Assert.Equal(new[] { 0 }, _done);
        }
    }
}
