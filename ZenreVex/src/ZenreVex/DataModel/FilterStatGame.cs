using System.Collections.Generic;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// The boards of a run-it-twice hand won, by hero id.
    /// </summary>
    public class FilterStatGame
    {
        public Dictionary<byte, int> WonBoards = new Dictionary<byte, int>();

        public int WonHandCases(byte heroId) => WonBoards.TryGetValue(heroId, out var won) ? won : 0;
    }
}
