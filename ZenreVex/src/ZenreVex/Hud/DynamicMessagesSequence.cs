/*
 * Groups one parsed message with any early actions buffered before it, and stamps the group with
 * game number, table handle, source software, room and ordering indexes. Type, FirstMessage and
 * StartHandMessage all read the head message, which the constructor always adds, so Messages is
 * never empty after construction. ContainsEarlyActions is true whenever anything follows that head
 * message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
	public class DynamicMessagesSequence
	{
		public List<IDynamicMessageData> Messages = new List<IDynamicMessageData>();
		public int IndexOnTable;
		public int IndexOverall;
		public long GameNumber;
		public readonly IntPtr TableHwnd;
		public SideSoftware SideSoftware;
		public Rooms Room;
		public DynamicMessageTypes Type => Messages.First().Type;
		public bool IsStarupMessage => Type == DynamicMessageTypes.StartHand;
		public IDynamicMessageData FirstMessage => Messages.First();
		public StartHandMessageData StartHandMessage => Messages.First() as StartHandMessageData;
		public string IndexString => $"#{IndexOverall} (#{IndexOnTable})";

		public bool ContainsEarlyActions => Messages.Count > 1;

		public DynamicMessagesSequence(IDynamicMessageData msg, List<IDynamicMessageData> earlyActions, SideSoftware sideSoftware, int indexOverall = 0, int indexOnTable = 0)
		{
			Messages.Add(msg);
			if (earlyActions?.Count > 0)
				Messages.AddRange(earlyActions);

			GameNumber = msg.GameNumber;
			TableHwnd = msg.TableHwnd;
			this.SideSoftware = sideSoftware;
			// Room is derived from the source software together with the head message's table
			// handle.
			this.Room = sideSoftware.ToRoom(TableHwnd);

			IndexOnTable = indexOnTable;
			IndexOverall = indexOverall;
		}

		public override string ToString()
		{
			return $"{Messages.FirstOrDefault()}{(Messages.Count > 1 ? " + " + Messages.Count : null)}; #{IndexOverall} (#{IndexOnTable})";
		}
	}
}
