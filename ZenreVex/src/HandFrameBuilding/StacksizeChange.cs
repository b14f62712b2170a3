using System.Linq;
using Common;
using Gurock.SmartInspect;

namespace HandFrameBuilding
{
	public class StacksizeChange : ILogableToCustomViewer
	{
		public SeatSnapshot previousSnapshot;
		public SeatSnapshot newSnapshot;

		public int rotationShift;

		public int GetNewStackCount()
		{
			return newSnapshot.StackCount;
		}

		/// <summary>
		/// Largest entry difference, with missing differences taken as 0.
		/// </summary>
		public double MaxStacksize => entries.Entries.MaxOrDefault(o => o.Difference ?? 0);

		public bool AreDealersKnown
		{
			get
			{
				// True only when both snapshots have a dealer.
				if (previousSnapshot.Dealer == null)
					return false;

				return newSnapshot.Dealer != null;
			}
		}

		public int EntryCount => entries.Count;

		/// <summary>
		/// Counts entries that are good and usable for the rotation shift.
		/// </summary>
		public int ValidEntryCount => entries.Entries.Count(o => o.IsGood && o.CanBeUsedToCalculateRotationShift);

		public void AddEntry(StackSizeEntry stacksizesCorrespondence)
		{
			entries.Entries.Add(stacksizesCorrespondence);
		}

		public InspectorViewerContext Log(InspectorViewerContext context)
		{
			context.AppendKeyValue("RotationShift", rotationShift);
			context.AppendKeyValue("StacksizeMaxDifference", MaxStacksize);
			context.AppendKeyValue("IsDealersKnown", AreDealersKnown);
			context.StartGroup("PrevStacksizes");
			previousSnapshot.Log(context);
			context.StartGroup("NewStacksizes");
			newSnapshot.Log(context);

			return context;
		}

		public SnapshotList entries = new SnapshotList();
	}
}
