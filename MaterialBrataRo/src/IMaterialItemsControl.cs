/*
 * Contract for controls that move an item between indexes, given its final slot bounds.
 */
using System.Windows;

namespace MaterialBrataRo
{
	public interface IMaterialItemsControl
	{ 
		#region "Methods"

		void MoveItem(int fromIndex, int toIndex, Rect finalSlotBounds);

		#endregion
	}
}
