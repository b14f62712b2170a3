/*
 * Describes a table's settings for protobuf serialization, with null or default fields meaning
 * unknown. MatchesSettings treats this instance as a filter in which unset fields match anything.
 * FromPacket builds an instance from a screened packet, CopyTo and ToSettings push the known
 * values into a TableSettings, and Log writes every field to a viewer context.
 */
using App.Choices;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Poker;
using ProtoBuf;
using Screening;

namespace HandFrameBuilding
{
	/// <summary>
	/// The ProtoMember numbers are the wire tags; changing one makes earlier serialized data read
	/// into a different field.
	/// </summary>
	[ProtoContract]
	public class TableInfo : ILogableToCustomViewer
	{
		[ProtoMember(1)]
		public Rooms Room;

		[ProtoMember(2)]
		public BlindSettings Stakes;

		[ProtoMember(3)]
		public string TableName;

		/// <summary>
		/// Zero when unknown; MatchesSettings does not compare it.
		/// </summary>
		[ProtoMember(4)]
		public int TableSize;

		[ProtoMember(5)]
		public bool? IsTexasHoldem;

		[ProtoMember(6)]
		public bool? IsOmaha;

		[ProtoMember(7)]
		public bool? IsTourney;

		[ProtoMember(8)]
		public Currencies? Currency;

		/// <summary>
		/// Returns TableSize unchanged.
		/// </summary>
		public int TableType => TableSize;

		public bool? IsFourCardGame => IsOmaha;

		public bool MatchesSettings(TableInfo tableInfo)
		{
			// A default Room matches any room, and each later check only narrows the result. For
			// example, a filter with only Currency set matches every table with that currency.
			var equals = Room == default(Rooms) || Room == tableInfo.Room;
			// The static Equals handles a null on either side before calling BlindSettings
			// equality.
			equals &= Stakes == null || Equals(Stakes, tableInfo.Stakes);
			equals &= TableName == null || TableName == tableInfo.TableName;
			equals &= IsTexasHoldem == null || IsTexasHoldem == tableInfo.IsTexasHoldem;
			equals &= IsOmaha == null || IsOmaha == tableInfo.IsOmaha;
			equals &= IsTourney == null || IsTourney == tableInfo.IsTourney;
			equals &= Currency == null || Currency == tableInfo.Currency;
			return equals;
		}

		public TableSettings ToTableSettings() => ToSettings();

		public TableSettings ToSettings()
		{
			TableSettings ti = new TableSettings();
			CopyTo(ti);
			return ti;
		}

		public void CopyTo(TableSettings ti)
		{
			// When Stakes is null the blinds in ti are left untouched; when set, Stakes.Straddles
			// must be non-null, which FromPacket always ensures.
			if (Stakes != null)
			{
				ti.Blinds.Bb = Stakes.Bb;
				ti.Blinds.Sb = Stakes.Sb;
				ti.Blinds.Ante = Stakes.Ante;
				ti.Blinds.Straddles.FirstStraddle = Stakes.Straddles.FirstStraddle;
			}

			// Name and size are copied even when null or zero, so they overwrite what ti held.
			ti.TableName = TableName;
			ti.TableSize = TableSize;

			// Nullable flags overwrite ti only when known, so values already in ti survive an
			// unknown field.
			if (IsTexasHoldem != null)
				ti.GameType.IsHoldem = (bool)IsTexasHoldem;
			if (IsOmaha != null)
				ti.GameType.IsOmaha = (bool)IsOmaha;
			if (IsTourney != null)
				ti.GameType.IsTourney = (bool)IsTourney;

			if (Currency != null)
				ti.Currency = (Currencies)Currency;
			ti.Room = Room;

			if (IsTexasHoldem != null)
				ti.GameType.IsHoldem = (bool)IsTexasHoldem;
			if (IsTourney != null)
				ti.GameType.IsTourney = (bool)IsTourney;
			if (IsOmaha != null)
				ti.GameType.IsOmaha = (bool)IsOmaha;
		}

		public Gurock.SmartInspect.InspectorViewerContext Log(Gurock.SmartInspect.InspectorViewerContext ctx)
		{
			// Each field goes into one group named TableInfoPartial, with Room written last.
			ctx.StartGroup("TableInfoPartial");
			ctx.AppendKeyValue("Stakes", Stakes);
			ctx.AppendKeyValue("TableName", TableName);
			ctx.AppendKeyValue("TableSize", TableSize);
			ctx.AppendKeyValue("IsTexasHoldem", IsTexasHoldem);
			ctx.AppendKeyValue("IsOmaha", IsOmaha);
			ctx.AppendKeyValue("IsTourney", IsTourney);
			ctx.AppendKeyValue("Currency", Currency);
			ctx.AppendKeyValue("Room", Room);
			return ctx;
		}

		public static TableInfo FromPacket(ScreenedTableInfo packet)
		{
			// A null packet yields an instance with every field unset, which as a filter matches
			// any table.
			if (packet == null)
				return new TableInfo();

			TableInfo tableInfo = new TableInfo();
			// Missing blind values become 0. FirstStraddle is twice the small blind when
			// HasStraddle is true, e.g. SB 1 gives a straddle of 2, and 0 otherwise.
			tableInfo.Stakes = new BlindSettings
			{
				Ante = packet.Stakes?.Ante?.Value() ?? 0,
				Bb = packet.Stakes?.BigBlind?.Value() ?? 0,
				Sb = packet.Stakes?.SmallBlind?.Value() ?? 0,
				Straddles = new ZenreVex.Poker.Straddles
				{
					FirstStraddle = packet.Stakes?.HasStraddle?.Value() == true
						? packet.Stakes?.SmallBlind?.Value() * 2 ?? 0
						: 0
				}
			};
			tableInfo.TableName = packet.Name?.Value();
			// IsTourney is never set here, so it stays null and CopyTo leaves that flag in the
			// target alone.
			tableInfo.TableSize = packet.TableSize?.Value() ?? 0;
			tableInfo.IsTexasHoldem = packet.IsHoldem?.Value();
			tableInfo.IsOmaha = packet.IsOmaha?.Value();
			tableInfo.Room = RoomsHelper.ConvertToNetwork(packet.Room);
			tableInfo.Currency = packet.Currency?.Value();
			return tableInfo;
		}
	}
}
