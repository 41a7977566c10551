/*
 * A board cell that, while empty, shows hover and highlight states through the visual state
 * manager and raises DoubleClick when two left-button releases come close together. Once a card is
 * placed through Child, the cell turns green and stops reacting to hover, highlight and double
 * click.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace KrestikNolik
{
	public partial class AnimField : UserControl
	{
		public AnimField()
		{
			// Required to initialize variables
			InitializeComponent();
		}

		private void LayoutRoot_MouseEnter(object sender, MouseEventArgs e)
		{
			if (LayoutRoot.Child == null)
			{
				VisualStateManager.GoToState(this, "MouseOver", false);
			}
		}

		private void LayoutRoot_MouseLeave(object sender, MouseEventArgs e)
		{
			VisualStateManager.GoToState(this, "MouseLeave", false);
		}

		private long LastTicks = 0;

		private void LayoutRoot_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
		}

		private void LayoutRoot_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			DateTime dt = DateTime.Now;
			// Ticks are 100 ns, so 2310000 is about 0.23 s since the previous release. Only an
			// empty cell with a subscriber raises the event.
			if ((dt.Ticks - LastTicks) < 2310000 & LayoutRoot.Child == null && DoubleClick != null)
			{
				DoubleClick(this, e);
			}
			LastTicks = DateTime.Now.Ticks;
		}

		public void GoToBlueState()
		{
			if (LayoutRoot.Child == null)
			{
				VisualStateManager.GoToState(this, "GoToBlue", false);
			}
		}

		public void GoToGreenState()
		{
			if (LayoutRoot.Child == null)
			{
				VisualStateManager.GoToState(this, "GoToGreen", false);
			}
		}

		public event MouseButtonEventHandler DoubleClick;

		public UIElement Child
		{
			get { return LayoutRoot.Child; }
			set
			{
				// This runs before the child is set because GoToGreenState acts only while the
				// cell is still empty.
				GoToGreenState();
				LayoutRoot.Child = value;
				LayoutRoot.Cursor = Cursors.Arrow;
			}
		}
	}
}
