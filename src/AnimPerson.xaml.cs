/*
 * Drives a character's face through four storyboards. Each public method stops the others before
 * starting its own, and the thinking animation chains into SbQor when it completes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace KrestikNolik
{
	public partial class AnimPerson : UserControl
	{
		public AnimPerson()
		{
			// Required to initialize variables
			InitializeComponent();
			SbThinking0.Completed += new EventHandler(SbThinking0_Completed);
		}

		private void SbThinking0_Completed(object sender, EventArgs e)
		{
			SbQor.Begin();
		}

		public void Thinking()
		{
			SbQor.Stop();
			SbSmile.Stop();
			SbSad.Stop();
			SbThinking0.Begin();
		}

		public void Smiling()
		{
			SbThinking0.Stop();
			SbQor.Stop();
			SbSad.Stop();
			SbSmile.Begin();
		}

		public void Unhappy()
		{
			SbThinking0.Stop();
			SbQor.Stop();
			SbSmile.Stop();
			SbSad.Begin();
		}
	}
}
