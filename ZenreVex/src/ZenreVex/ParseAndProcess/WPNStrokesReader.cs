/*
 * Changes how StrokesReader finds a player in a line: it skips an optional '*' and seven more
 * characters, then matches a known nickname.
 */
using System.Collections.Generic;
using System.Linq;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    public class WPNStrokesReader : StrokesReader
    {
        public WPNStrokesReader(IList<string> strokes, HandParseResult handParseResult) : base(strokes,
            handParseResult)
        {
        }

        public WPNStrokesReader(IList<string> strokes) : base(strokes)
        {
        }

        public override PlayerParsedData? ReadPlayer()
        {
            if (Current.Next('*')) Current.Skip(1);

            Current.Skip(7);

            // The first PlayersSorted entry whose nickname comes next wins. When none matches, the
            // line is rewound to its start for other reads.
            var player = PlayersSorted.FirstOrDefault(h => Current.Next(h.Nickname));

            if (player == null) Current.ReturnOnStart();

            return player;
        }
    }
}
