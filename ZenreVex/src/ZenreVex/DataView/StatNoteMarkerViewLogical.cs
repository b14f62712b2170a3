/*
 * Small marker at the top right of a stat cell that signals notes saved for that player and stat.
 * GetRootView builds a 5×5 rectangle and subscribes to NotesOnStatSaved. When a save matches this
 * filter id and player, the marker shows only if the saved notes contain an entry for this filter.
 */
using Common;
using static Common.Workflow;
using System.Linq;
using System.Windows;
using System.Windows.Shapes;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	public class StatNoteMarkerViewLogical : FrameworkElementLogical
	{
		private NicknameRoom player;

		public NicknameRoom Player
		{
			get => player;
			set => player = value;
		}

		public int FilterId;
		public StatNoteMarkerViewLogical(StatCellContent statCellContent, NicknameRoom player)
		{
			this.Player = player;
			this.FilterId = statCellContent.EntityId;
			this.HorizontalAlignment = HorizontalAlignment.Right;
			this.VerticalAlignment = VerticalAlignment.Top;
		}

		public override FrameworkElement GetRootView()
		{
			// IsHitTestVisible false lets clicks pass through to the stat cell underneath, so the
			// marker never blocks the stat popup.
			var notesMarker = new Rectangle()
			{
				Fill = BrushCache.Default.GetBrush(ConfigNotes.I.StatNoteMarkerBrush),
				Width = 5,
				Height = 5,
				IsHitTestVisible = false
			};

			this.SetProperties(notesMarker);
			// Every GetRootView call creates a new rectangle and a new subscription that captures
			// it.
			EventAggregator.GetEvent<NotesOnStatSaved>().Subscribe(args =>
			{
				// Equals compares players through NicknameRoom's own equality, which also handles
				// a null player.
				if (args.FilterId == this.FilterId && Equals(args.Player, this.Player))
				{
					notesMarker.Visibility = args.PlayerNotes.Notes.Any(f => f.FilterId == this.FilterId) ? Visibility.Visible : Visibility.Collapsed;
				}
			});
			return notesMarker.AlignToLeft();
		}
	}
} 
