/*
 * Parsed start-of-hand data: blinds, ante, table size, optional hero name and seated players, plus
 * the game number, table handle and raw text shared with other message types. When set by the
 * parser, caption amounts are already divided by 100.
 */
using System;
using System.Collections.Generic;
using Common;

namespace ZenreVex.Hud
{
	public class StartHandMessageData : IDynamicMessageData
	{
		public double SBAmount;
		public double BBAmount;
		public double Ante;

		public int TableSize;

		/// <summary>
		/// The parser fills this only for caption sources; otherwise it stays null.
		/// </summary>
		public string Heroname;

		public List<PlayerMessageData> Players = new List<PlayerMessageData>();
		private DynamicMessageTypes type;
		public DynamicMessageTypes Type { get => type; set => type = value; }

		private long gameNumber;
		public long GameNumber { get => gameNumber; set => gameNumber = value; }

		private IntPtr tableHwnd;
		public IntPtr TableHwnd { get => tableHwnd; set => tableHwnd = value; }

		private string originalMessage;
		public string OriginalMessage { get => originalMessage; set => originalMessage = value; }

		public override string ToString()
		{
			return $"StartHand, {GameNumber}, {TableHwnd}, {BBAmount}/{SBAmount}{(Ante > 0 ? " ante " + Ante : null)}, {TableSize}max, {Heroname}\n{Players.AggregateToStr(p => p.ToString(), "\n")}";
		}
	}
}
