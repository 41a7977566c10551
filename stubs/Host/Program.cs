// Stand-in for the Silverlight plug-in that hosts KrestikNolik: it starts App, prints the screen and plays the commands read from standard input.
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using KrestikNolik;

namespace Host
{
    public static class Program
    {
        public const string Usage = "commands: click ROW COL, drag ROW COL, ok, cancel";

        public static void Main()
        {
            Start();
            Console.Write(Screen());
            for (string line; (line = Console.ReadLine()) != null;)
            {
                Console.Write(Run(line));
            }
            PluginHost.Exit();
        }

        public static void Start()
        {
            PluginHost.Start(new App(), 640, 460);
        }

        public static string Run(string command)
        {
            string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int row = 0, column = 0;
            bool field = words.Length == 3 && int.TryParse(words[1], out row) && int.TryParse(words[2], out column);
            if (field && words[0] == "click")
            {
                Click(Field(row, column));
                Click(Field(row, column));
            }
            else if (field && words[0] == "drag")
            {
                PluginHost.MouseDown(PluginHost.CenterOf(Panel("PersonPanel").Children[0]));
                PluginHost.MouseMove(Field(row, column));
                PluginHost.MouseUp(Field(row, column));
            }
            else if (command == "ok" || command == "cancel")
            {
                if (PluginHost.Dialog != null)
                {
                    Click(PluginHost.CenterOf((UIElement)PluginHost.Dialog.FindName(command == "ok" ? "OKButton" : "CancelButton")));
                }
            }
            else
            {
                return Usage + Environment.NewLine;
            }
            return Screen();
        }

        public static void Click(Point point)
        {
            PluginHost.MouseDown(point);
            PluginHost.MouseUp(point);
        }

        public static Point Field(int row, int column)
        {
            Grid board = (Grid)Panel("Doska");
            Point first = PluginHost.CenterOf(board.Children[0]);
            return new Point(first.X + column * board.ColumnDefinitions[0].ActualWidth, first.Y + row * board.RowDefinitions[0].ActualHeight);
        }

        public static Panel Panel(string name)
        {
            return (Panel)((FrameworkElement)Application.Current.RootVisual).FindName(name);
        }

        public static string Screen()
        {
            var screen = new StringBuilder();
            Panel board = Panel("Doska");
            for (int row = 0; row < Constants.VERTICAL_FIELDS_COUNT; row++)
            {
                for (int column = 0; column < Constants.HORIZONTAL_FIELDS_COUNT; column++)
                {
                    var piece = ((AnimField)board.Children[row * Constants.HORIZONTAL_FIELDS_COUNT + column]).Child as AnimKar;
                    var color = ((piece?.Content as Border)?.Background as SolidColorBrush)?.Color;
                    screen.Append(piece == null ? '.' : color.Equals(Colors.Orange) ? 'O' : 'X');
                }
                screen.AppendLine();
            }
            screen.AppendLine($"pieces: player {Panel("PersonPanel").Children.Count}, computer {Panel("CompPanel").Children.Count}");
            if (PluginHost.Dialog != null)
            {
                screen.AppendLine("dialog: " + PluginHost.Dialog.Title).AppendLine(((TextBlock)PluginHost.Dialog.FindName("msgText")).Text);
            }
            return screen.ToString();
        }
    }
}
