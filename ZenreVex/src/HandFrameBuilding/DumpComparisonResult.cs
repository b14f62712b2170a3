using Common;

namespace HandFrameBuilding
{
	public class DumpComparisonResult
	{
		public int equalCount;
		public int differCount;
		public int baseRunCount;
		public int dumpRunCount;

		public bool isFlagged = false;

		/// <summary>
		/// Equals the dump length.
		/// </summary>
		public int TotalCount => equalCount + differCount;

		/// <summary>
		/// Positive when the base dump has more runs.
		/// </summary>
		public int RunCountDifference => baseRunCount - dumpRunCount;

		/// <summary>
		/// For example, 90 equal bytes out of 120 gives 75.
		/// </summary>
		public int SimilarityPercent => (int)((double)equalCount / TotalCount * 100).Rounded(0);

		public override string ToString()
		{
			return $"{((double)equalCount / TotalCount * 100).Rounded(0)}%, {dumpRunCount}/{baseRunCount} users";
		}
	}
}
