/*
 * Message data carrying a game number, table window handle and raw text; unlike
 * StartHandMessageData, its Type starts as HandHistory rather than the enum default.
 */
using System;

namespace ZenreVex.Hud
{
	public class DynamicHandHistoryMessageData : IDynamicMessageData
	{
		private DynamicMessageTypes type = DynamicMessageTypes.HandHistory;
		public DynamicMessageTypes Type { get => type; set => type = value; }

		private long gameNumber;
		private IntPtr tableHwnd;
		private string originalMessage;

		public long GameNumber { get => gameNumber; set => gameNumber = value; }
		public IntPtr TableHwnd { get => tableHwnd; set => tableHwnd = value; }
		public string OriginalMessage { get => originalMessage; set => originalMessage = value; }
	}
}
