/*
 * Turns mouse movement over the view into a horizontal fraction and passes it to the
 * WinGraphViewModel in the DataContext, along with mouse-leave events.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZenreVex.DataView
{
	public partial class WinGraphView
	{
		public WinGraphView()
		{
			InitializeComponent();

			MouseMove += OnMouseMove;
			MouseLeave += OnMouseLeave;
		}

		private WinGraphViewModel ViewModel
		{
			get => (WinGraphViewModel) DataContext;
		}

		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			// Gives the mouse position as a fraction of the width left of graphLines' right
			// margin. For example, a width of 500, a margin of 50 and the mouse at 225 give 0.5.
			double positionX = Mouse.GetPosition(this).X / (ActualWidth - graphLines.Margin.Right);
			ViewModel?.OnMouseMove(positionX);
		}

		private void OnMouseLeave(object sender, MouseEventArgs e)
		{
			ViewModel?.OnMouseLeave();
		}
	}
}
