/*
 * A card that the player drags from the panel named PersonPanel onto an empty board cell. Mouse
 * down captures the mouse and moves the card out of the panel onto the main canvas. Mouse move
 * follows the pointer and highlights the cell under it. Mouse up either places the card in that
 * cell, reports the move to Algorithm and raises Done, or puts the card back at its old index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace KrestikNolik
{
	public partial class AnimKar : UserControl
	{
		public AnimKar()
		{
			// Required to initialize variables
			InitializeComponent();
		}

		private bool _isDragOn = false;
		private AnimField _currentAnimField;
		private AnimKar _nextKar;
		private Point _position = new Point();
		/// <summary>
		/// This is the card's index in the panel before the drag, so a cancelled drop can restore
		/// it. It stays -1 until a drag begins.
		/// </summary>
		private int _karIndex = -1;
		public event Action Done;

		public Color KarColor
		{
			set { (Content as Border).Background = new SolidColorBrush(value); }
		}

		public bool IsDragOn
		{
			get { return _isDragOn; }
		}

		public Point Position
		{
			get { return _position; }
			set { _position = value; }
		}

		private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			WrapPanel wp = Parent as WrapPanel;
			Canvas canv = (Application.Current.RootVisual as  MainControl).canv;
			if (wp != null && wp.Name == "PersonPanel")
			{
				_isDragOn = true;

				this.CaptureMouse();
				// This is the pointer's offset inside the card. Keeping it stops the card from
				// jumping so that its corner sits under the pointer.
				_position = e.GetPosition(this);
				_karIndex = wp.Children.IndexOf(this);
				wp.Children.Remove(this);

				if (_karIndex < wp.Children.Count)  // Это не последняя карта
				{
					_nextKar = wp.Children[_karIndex] as AnimKar;
					// The card that slid into the freed slot gets a wide left margin for the
					// duration of the drag. Mouse up sets it back to 1.
					_nextKar.Margin = new Thickness(23, 1, 1, 1);
				}
				else
				{
					_nextKar = null;
				}
		

				canv.Children.Add(this);
				Point prnt = e.GetPosition(canv);
				Canvas.SetLeft(this, prnt.X - _position.X-1);
				Canvas.SetTop(this, prnt.Y - _position.Y-1);
			}
		}

		private void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (_isDragOn)
			{
				_isDragOn = false;
				this.ReleaseMouseCapture();
				(Application.Current.RootVisual as MainControl).canv.Children.Remove(this);
				// Dropping outside a cell, or onto a cell that already holds a card, returns the
				// card to its original index.
				if (_currentAnimField != null && _currentAnimField.Child == null)
				{
					_currentAnimField.Child = this;
					Algorithm.SetPerson(Grid.GetRow(_currentAnimField), Grid.GetColumn(_currentAnimField));
					if (Done != null)
					{
						Done();
					}
				}
				else
				{
					(Application.Current.RootVisual as MainControl).PersonPanel.Children.Insert(_karIndex, this);
				}
				if (_nextKar != null)
				{
					_nextKar.Margin = new Thickness(1);
				}
			}
		}

		private void UserControl_MouseMove(object sender, MouseEventArgs e)
		{
			if (_isDragOn)
			{
				Point prnt = e.GetPosition((Application.Current.RootVisual as  MainControl).canv);
				Canvas.SetLeft(this, prnt.X - _position.X);
				Canvas.SetTop(this, prnt.Y - _position.Y);
				IEnumerator<UIElement>  f = VisualTreeHelper.FindElementsInHostCoordinates(prnt, (Application.Current.RootVisual as  MainControl).Doska).GetEnumerator();
				
				// The second element reported at the pointer within Doska is taken as the
				// candidate cell, and only an AnimField counts. Leaving every cell sets the last
				// one back to green.
				if (f.MoveNext() && f.MoveNext() && (f.Current is AnimField))
				{
					if (f.Current!= _currentAnimField)
					{
						if (_currentAnimField != null)
						{
							_currentAnimField.GoToGreenState();
						}
						_currentAnimField = f.Current as AnimField;
						_currentAnimField.GoToBlueState();
					}
				}
				else
				{
					if (_currentAnimField != null)
					{
						_currentAnimField.GoToGreenState();
						_currentAnimField = null;
					}
				}
			}
		}
	}
}
