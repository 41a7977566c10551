/*
 * Hosts the game. It builds the board cells and two panels of 60 cards each, takes the person's
 * move either from a dragged card or from a double-clicked empty cell, and answers with the
 * computer's move from Algorithm.Evaluate. An animated move flies MoveKar from a panel to the cell
 * via SBMove; when that finishes, the front card of _currentWp goes into the cell, and a person
 * move triggers the computer's reply. Algorithm.Done reports the result, and confirming the dialog
 * restarts the game.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace KrestikNolik
{
    public partial class MainControl : UserControl
    {
        /// <summary>
        /// These are MoveKar's start positions over the computer and person panels. They are
        /// recomputed on every size change.
        /// </summary>
        private Point _machinKarPoint;
        private Point _personKarPoint;
        /// <summary>
        /// X holds the target row and Y holds the column; these are not screen coordinates.
        /// </summary>
        private Point _fieldPoint;
        private WrapPanel _currentWp;

        public MainControl()
        {
            this.InitializeComponent();
            Algorithm.Done += new Action<int>(Algorithm_Done);
            cw.Closed += new EventHandler(cw_Closed);
        }

        private void Algorithm_Done(int obj)
        {
            // The codes -1 and -2 match Constants.PERSON_KAR_INT and MACHIN_KAR_INT. Any value
            // other than 0, -1 or -2 shows an error.
            switch (obj)
            {
                case 0:
                    cw.Show("DRAWN GAME! \n Do you wont to play again?", "DRAWN GAME", GoodMessageBoxButtons.OKCancel);
                    break;
                case -1:
                    cw.Show("YOU WIN! \n Do you wont to play again?", "YOU WIN", GoodMessageBoxButtons.OKCancel);
                    break;
                case -2:
                    cw.Show("YOU LOSS! \n Do you wont to play again?", "YOU LOSS", GoodMessageBoxButtons.OKCancel);
                    break;
                default:
                    cw.Show("ERROR", "ERROR", GoodMessageBoxButtons.OKCancel);
                    break;
            }
        }

        private GoodMessageBox cw = new GoodMessageBox();

        private void cw_Closed(object sender, EventArgs e)
        {
            if (cw.DialogResult == true)
            {
                StartNew();
            }
            else
            {
                // Leaving a Transparent brush keeps the canvas hit-testable, so it goes on
                // catching mouse input over its area after the player declines.
                canv.Background = new SolidColorBrush(Colors.Transparent);
            }
        }

        private void StartNew()
        {
            // Cells were added row-major in UserControl_Loaded, so row i, column j sits at i*16+j.
            // Setting Child to null also turns each cell green.
            for (int i = 0; i < Constants.VERTICAL_FIELDS_COUNT; i++)
            {
                for (int j = 0; j < Constants.HORIZONTAL_FIELDS_COUNT; j++)
                {
                    (Doska.Children[i * Constants.HORIZONTAL_FIELDS_COUNT + j] as AnimField).Child = null;
                }
            }
            AnimKar ak = null;

            // Only the used cards are refilled. Person cards get the Done handler again, and
            // computer cards need none.
            while (PersonPanel.Children.Count < 60)
            {
                ak = new AnimKar() { KarColor = Colors.Orange };
                ak.Done += new Action(ak_Done);
                PersonPanel.Children.Add(ak);
            }
            while (CompPanel.Children.Count < 60)
            {
                ak = new AnimKar() { KarColor = Colors.Brown };
                CompPanel.Children.Add(ak);
            }
            Algorithm.Clear();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AnimField af = null;
            AnimKar ak = null;
            MoveKar.KarColor = Colors.Brown;

            for (int i = 0; i < Doska.RowDefinitions.Count; i++)
            {
                for (int j = 0; j < Doska.ColumnDefinitions.Count; j++)
                {
                    af = new AnimField();
                    af.DoubleClick += new MouseButtonEventHandler(af_DoubleClick);
                    Grid.SetRow(af, i);
                    Grid.SetColumn(af, j);
                    Doska.Children.Add(af);
                }
            }
            for (int i = 0; i < 60; i++)
            {
                ak = new AnimKar() { KarColor = Colors.Orange };
                ak.Done+=new Action(ak_Done);
                PersonPanel.Children.Add(ak);
                ak = new AnimKar() { KarColor = Colors.Brown };
                CompPanel.Children.Add(ak);
            }
            AnimPerson1.Smiling();
        }

        private void af_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            AnimField af = sender as AnimField;
            if (af != null)
            {
                int row = Grid.GetRow(af);
                int col = Grid.GetColumn(af);
                // A Transparent background makes the canvas catch mouse input while the card
                // flies. SBMove_Completed sets it to null so input passes through again.
                canv.Background = new SolidColorBrush(Colors.Transparent);
                Canvas.SetLeft(MoveKar, _personKarPoint.X);
                Canvas.SetTop(MoveKar, _personKarPoint.Y);
                // The front person card is hidden rather than removed while MoveKar stands in for
                // it. SBMove_Completed removes it and shows it in the cell.
                PersonPanel.Children[0].Opacity = 0;
                MoveKar.KarColor = Colors.Orange;
                MoveKar.Visibility = Visibility.Visible;
                _currentWp = PersonPanel;
                _fieldPoint = new Point(row, col);
                // The move is reported to Algorithm before the animation starts, the same order
                // the drag path uses before raising Done.
                Algorithm.SetPerson(row, col);
                MoveKarTo(row, col);
            }
        }

        /// <summary>
        /// Runs the computer's turn. It is reached both from a dropped person card and from the end
        /// of a person's animated move.
        /// </summary>
        private void ak_Done()
        {
            AnimPerson1.Thinking();
            canv.Background = new SolidColorBrush(Colors.Transparent);
            Canvas.SetLeft(MoveKar, _machinKarPoint.X);
            Canvas.SetTop(MoveKar, _machinKarPoint.Y);
            // X and Y from Evaluate are taken as row and column, matching how SBMove_Completed
            // reads _fieldPoint.
            _fieldPoint = Algorithm.Evaluate();
            CompPanel.Children[0].Opacity = 0;
            _currentWp = CompPanel;
            MoveKar.KarColor = Colors.Brown;
            MoveKar.Visibility = Visibility.Visible;
            MoveKarTo((int)_fieldPoint.X, (int)_fieldPoint.Y);
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            _machinKarPoint = new Point(MainGrid.ColumnDefinitions[0].ActualWidth, MainGrid.RowDefinitions[0].ActualHeight + KarGrid.RowDefinitions[0].ActualHeight);
            _personKarPoint = new Point(MainGrid.ColumnDefinitions[0].ActualWidth, MainGrid.RowDefinitions[0].ActualHeight);
        }

        private void MoveKarTo(int row, int column)
        {
            // Example: with Doska.Margin.Left at 10 and columns 30 wide, column 3 gives 10 + 90 +
            // 2.5 = 102.5.
            KarLeft.Value = Doska.Margin.Left + column * Doska.ColumnDefinitions[0].ActualWidth + 2.5;
            // Top is the header row plus half the space DoskaBorder leaves around Doska plus whole
            // rows. For example, 40 + (500 - 480)/2 + 2*30 + 2.5 = 112.5.
            KarTop.Value = MainGrid.RowDefinitions[0].ActualHeight + (DoskaBorder.ActualHeight - Doska.Height) / 2 + row * Doska.RowDefinitions[0].ActualHeight + 2.5;
            
            SBMove.Begin();
        }

        private void SBMove_Completed(object sender, EventArgs e)
        {
            canv.Background = null;
            MoveKar.Visibility = Visibility.Collapsed;
            AnimKar ak = _currentWp.Children[0] as AnimKar;
            _currentWp.Children.Remove(ak);
            (Doska.Children[(int)_fieldPoint.X * Constants.HORIZONTAL_FIELDS_COUNT + (int)_fieldPoint.Y] as AnimField).Child = ak;
            ak.Opacity = 1;
            AnimPerson1.Smiling();
            // Only a person move chains into the computer's move. After the computer's move,
            // control waits for the player.
            if (_currentWp.Name == "PersonPanel")
            {
                ak_Done();
            }
        }
    }
}
