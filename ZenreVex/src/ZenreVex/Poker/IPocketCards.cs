using System.Collections.Generic;
using dalbeRel;

namespace ZenreVex
{
    /// <summary>
    /// A player's private cards, hold'em or Omaha.
    /// </summary>
    public interface IPocketCards
    {
        List<Card> Cards { get; }

        /// <summary>
        /// The cards written one after another, highest first, e.g. "AhJs".
        /// </summary>
        string AbbreviationAhJs { get; }
    }
}
