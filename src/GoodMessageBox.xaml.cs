/*
 * A child window that asks a yes/no question. Show sets the title and text and opens the window,
 * and OK or Cancel sets DialogResult to true or false, which closes it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace KrestikNolik
{
	public partial class GoodMessageBox : ChildWindow
	{
		public GoodMessageBox()
		{
			InitializeComponent();
		}

		private void OKButton_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = true;
		}

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = false;
		}

		public void Show(string Message, string Header, GoodMessageBoxButtons Buttons)
		{
			this.Title = Header;
			msgText.Text = Message;
			this.Show();
		}
	}
}
