/*
 * Ties a game number to the dealer's PlayerId and the FrameDumpExtra it came from, and
 * TableContext keeps one in its DealerDump field.
 */
using App.Choices;
using HandFrameBuilding;

namespace ZenreVex.HandScreening
{
    public class DealerDumpInfo
    {
        public long GameNumber;
        public PlayerId DealerIdInfo;
        public FrameDumpExtra SourceDump;
    }
}
