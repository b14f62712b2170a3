/*
 * Converts one DumpData into a TableStatePacket for a table context. PacketParser runs first; when
 * its state has a Room, the packet is built from that state, stamped with the dump's time, linked
 * to its source and added to the context's hand history. Otherwise, if the dump has bytes,
 * HandStateBuilder parses them directly. The dump's bytes are logged on every call, and null is
 * returned when no packet was built.
 */
using Gurock.SmartInspect;
using HandFrameBuilding;
using Packets;

namespace Placeholders
{
	public class DumpImporter
	{
        private readonly PacketParser _parser = new ();

		public TableStatePacket ParseDump(DumpData read, TableContext ctx)
		{
            var (scState, unknownRead) = _parser.Parse(read, ctx);

            ctx.Logger?.LogBinary(Level.Debug, $"Dump #{ctx.DumpsReceived} ({read.Checksum})", read.Bytes);
            TableStatePacket scStateImpr = null;

            if (scState?.Room != null)
            {
                ctx.Logger?.IncCounter("Success dumps");
                scStateImpr = TableStatePacket.FromState(scState);
                scStateImpr.Timestamp = read.Timestamp;
                scStateImpr.SourceState = scState;

                ctx.AddHandToHistory(scState);
            }
            else if (read.Bytes != null)
            {
                // This fallback sets no SourceState and adds nothing to the hand history.
                scStateImpr = new HandStateBuilder(new PacketReader(read.Bytes)).Parse();
                scStateImpr.Timestamp = read.Timestamp;
            }

            if (scStateImpr == null)
            {
                ctx.Logger?.LogVerbose("Failed to parse dump");
                return null;
            }

            ctx.Logger?.LogCustomContext(Level.Verbose, $"ScStateImprecise #{scStateImpr.GameNumber?.Current()}, {scStateImpr.Players?.Seats.Count} players", LogEntryType.Object, scStateImpr.WriteInspectorContext(new InspectorViewerContext()));

            return scStateImpr;
        }
    }
}
