/*
 * Model of a page item that wraps a stats table, where resizing the item changes the padding of
 * the table's cells. CanShift checks a move or resize in advance. Shift applies it, records the
 * inverse for undo, and spreads any size change over the cells through GetCellPaddingDeltas.
 */
using System.Linq;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
	public class StatsTablePageItemViewModel : StatPageItemViewModel
	{
		private readonly StatsTableViewModel statsTable;
		private readonly UndoRedoManager undoRedoManager;

		public StatsTablePageItemViewModel( StatPageItem model, StatsTableViewModel statsTable, UndoRedoManager undoRedoManager, object parent = null )
			: base( model, statsTable, undoRedoManager, parent )
		{
			this.statsTable = statsTable;
			this.undoRedoManager = undoRedoManager;
		}

		public override bool CanShift( DeltaSize delta )
		{
			if( delta.Width.IsAlmostZero() && delta.Height.IsAlmostZero() )
				return true;

			var cellPaddingDeltas = GetCellPaddingDeltas( delta, statsTable.ColumnsCount, statsTable.RowsCount );

			// A resize is allowed only if every cell except postflop diagram cells keeps positive
			// padding after its share of the change.
			return statsTable.Cells
				.Where( x=>!( x.Content is PostflopDiagramCellContentViewModel ) )
				.All( c => ( c.Padding.Shift( cellPaddingDeltas ) ).IsPositive() );
		}

		public override void Shift( DeltaSize delta )
		{
			// The inverse is pushed before anything changes, so undo runs Shift again with the
			// negated delta.
			undoRedoManager.Push( new UndoRedoOperation<StatsTablePageItemViewModel>( x => x.Shift(delta.GetMultiplied(-1)) ), this, "" );

			Bounds.X += delta.X;
			Bounds.Y += delta.Y;

			if( delta.Width.IsAlmostZero() == false || delta.Height.IsAlmostZero() == false )
			{
				var cellPaddingDeltas = GetCellPaddingDeltas( delta, statsTable.ColumnsCount, statsTable.RowsCount );

				statsTable.Cells
					.Where( x=>!( x.Content is PostflopDiagramCellContentViewModel ))
					.ForEach( c => c.Padding = c.Padding.Shift( cellPaddingDeltas ) );

				// A NaN width or height is left unchanged.
				if( double.IsNaN( Bounds.Width ) == false )
					Bounds.Width += delta.Width;

				if( double.IsNaN( Bounds.Height ) == false )
					Bounds.Height += delta.Height;
			}

			Bounds.X = Bounds.X.Rounded( 0 );
			Bounds.Y = Bounds.Y.Rounded( 0 );
		}

		private Thickness GetCellPaddingDeltas( DeltaSize delta, int columnCount, int rowCount )
		{
			var deltas = new Thickness();

			if( delta.Width.IsAlmostZero( 1e-05 ) == false )
			{
				// An unchanged X means the right edge moved, so the width change goes to right
				// padding, otherwise to left. Example: width +30, X unchanged, 3 columns gives
				// each cell +10 right padding.
				if( delta.X.IsAlmostZero( 1e-05 ) )
					deltas = deltas.Shift( 0, 0, delta.Width, 0 );
				else
					deltas = deltas.Shift( delta.Width, 0, 0, 0 );
			}
			
			if( delta.Height.IsAlmostZero( 1e-05 ) == false )
			{
				if( delta.Y.IsAlmostZero( 1e-05 ) )
					deltas = deltas.Shift( 0, 0, 0, delta.Height );
				else
					deltas = deltas.Shift( 0, delta.Height, 0, 0 );
			}

			return deltas.Divide( columnCount, rowCount, columnCount, rowCount );
		}
	}
}
