/*
 * Plays the game end to end through Host.Program as a user would, and checks the text screen it
 * prints: board rows of '.', 'O' for the player and 'X' for the computer, both panels' piece
 * counts and any open dialog. Each test clears the static Algorithm and starts a fresh App, and
 * because every test shares both, tests run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace KrestikNolik.Tests
{
    public class GameTests
    {
        private static readonly string EmptyBoard = string.Concat(Enumerable.Repeat(new string('.', Constants.HORIZONTAL_FIELDS_COUNT) + Environment.NewLine, Constants.VERTICAL_FIELDS_COUNT));

        public GameTests()
        {
            Algorithm.Clear();
            Program.Start();
        }

        private static FrameworkElement Find(FrameworkElement scope, string name)
        {
            return (FrameworkElement)scope.FindName(name);
        }

        private static Point EmptyField(string screen)
        {
            int index = screen.IndexOf('.');
            // Each screen row holds one character per field plus the newline, so with N fields per
            // row the index 2(N+2)+3 gives row 2, column 3.
            int width = Constants.HORIZONTAL_FIELDS_COUNT + Environment.NewLine.Length;
            return Program.Field(index / width, index % width);
        }

        private static string PlayUntilDialog()
        {
            // The player double-clicks 36 fields three apart, row by row, so its own stones never
            // touch and cannot make five. The lazy query stops clicking at the first screen that
            // shows a dialog.
            int[] lines = { 0, 3, 6, 9, 12, 15 };
            foreach (string screen in lines.SelectMany(row => lines.Select(column => Program.Run($"click {row} {column}"))))
            {
                if (screen.Contains("dialog:"))
                {
                    return screen;
                }
            }
            throw new InvalidOperationException("the game did not end");
        }

        [Fact]
        public void StartShowsAnEmptyBoardFullPanelsAndASmilingFace()
        {
            Assert.Equal(EmptyBoard + "pieces: player 60, computer 60" + Environment.NewLine, Program.Screen());
            var face = Find((FrameworkElement)Application.Current.RootVisual, "AnimPerson1");
            Assert.Equal(1, Find(face, "SmileFace").Opacity);
        }

        [Fact]
        public void DoubleClickIsAMoveThatTheComputerAnswers()
        {
            string screen = Program.Run("click 7 7");
            Assert.Equal('O', screen.Split(Environment.NewLine)[7][7]);
            Assert.Single(screen, 'X');
            Assert.Contains("pieces: player 59, computer 59", screen);
            var face = Find((FrameworkElement)Application.Current.RootVisual, "AnimPerson1");
            Assert.Equal(new double[] { 1, 0 }, new[] { Find(face, "SmileFace").Opacity, Find(face, "ThinkingFace").Opacity });

            // A second double-click on the taken field and a single down/up click on an empty one
            // leave the screen unchanged, since a move takes two clicks.
            Assert.Equal(screen, Program.Run("click 7 7"));
            Program.Click(EmptyField(screen));
            Assert.Equal(screen, Program.Screen());
        }

        [Fact]
        public void DragAndDropIsAMoveAndAMissGoesBack()
        {
            PluginHost.MouseDown(PluginHost.CenterOf(Program.Panel("PersonPanel").Children[0]));
            PluginHost.MouseMove(Program.Field(3, 3));
            var field = (FrameworkElement)Program.Panel("Doska").Children[3 * Constants.HORIZONTAL_FIELDS_COUNT + 3];
            // While a piece is dragged over a field, that field's FieldBrush is blue.
            Assert.Equal(Colors.Blue, ((SolidColorBrush)field.FindName("FieldBrush")).Color);
            PluginHost.MouseUp(Program.Field(3, 3));
            string screen = Program.Screen();
            Assert.Equal('O', screen.Split(Environment.NewLine)[3][3]);
            Assert.Contains("pieces: player 59, computer 59", screen);

            UIElement first = Program.Panel("PersonPanel").Children[0];
            // Dropping past the fields, or on the taken field (3,3), makes no move, and the same
            // piece stays first in PersonPanel.
            Assert.Equal(screen, Program.Run("drag 20 20"));
            Assert.Equal(screen, Program.Run("drag 3 3"));
            Assert.Same(first, Program.Panel("PersonPanel").Children[0]);
        }

        [Fact]
        public void TheComputersFiveInARowOpensTheDialogAndOkStartsANewGame()
        {
            string screen = PlayUntilDialog();
            Assert.Contains("dialog: YOU LOSS", screen);
            // While the dialog is open, a click on an empty field changes nothing. OK then gives
            // an empty board with 60 pieces per panel, and a new move is answered.
            Program.Click(EmptyField(screen));
            Assert.Equal(screen, Program.Screen());

            Assert.Equal(EmptyBoard + "pieces: player 60, computer 60" + Environment.NewLine, Program.Run("ok"));
            Assert.Contains("pieces: player 59, computer 59", Program.Run("click 7 7"));
        }

        [Fact]
        public void CancelClosesTheDialogAndLeavesTheBoardBlocked()
        {
            string screen = PlayUntilDialog();
            string board = screen.Substring(0, screen.IndexOf("dialog:"));
            // Cancel drops only the dialog lines from the screen, and the board stays as the game
            // left it.
            Assert.Equal(board, Program.Run("cancel"));
            Program.Click(EmptyField(board));
            Assert.Equal(board, Program.Screen());
        }

        [Fact]
        public void AnExceptionInAHandlerIsReportedAndTheGameGoesOn()
        {
            var field = (AnimField)Program.Panel("Doska").Children[0];
            field.DoubleClick += (sender, e) => throw new InvalidOperationException("broken handler");
            // Console.Error is swapped for a StringWriter to capture the report. It is restored in
            // finally so that later output goes to the real stream.
            TextWriter console = Console.Error;
            var error = new StringWriter();
            Console.SetError(error);
            try
            {
                Program.Run("click 0 0");
            }
            finally
            {
                Console.SetError(console);
            }
            Assert.Contains("Unhandled Error in Silverlight 2 Application: broken handler", error.ToString());
            // The move at (0,0) still counted despite the throwing handler: the counts fall from
            // 60 to 59 there, and to 58 with this move.
            Assert.Contains("pieces: player 58, computer 58", Program.Run("click 15 15"));
        }
    }
}
