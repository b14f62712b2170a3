/*
 * Holds a thumb's index and raises a change notification every time it is assigned.
 */
using Common;

namespace ZenreVex.PopupHudEditor
{
	public class StatsTableThumbViewModel : ObservableObject
	{
		public int Index 
		{ 
			get
			{
				return index;
			}
			set
			{
				index = value;
				RaisePropertyChanged( "Index" );
			} 
		}

		private int index;
	}
}
