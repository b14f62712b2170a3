/*
 * Holds font settings for stats: a shared StatFontPolicy plus dictionaries keyed by position and
 * by street, where each policy gives primary, usual and secondary FontOptions.
 */
using System.Collections.Generic;
using dalbeRel;
using System.Drawing.Imaging;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Packages
{
    public class StatColorsProvider
    {
        public StatFontPolicy CommonFontPolicy;
        public Dictionary<Positions, StatFontPolicy> PositionFontPolicies = new Dictionary<Positions, StatFontPolicy>();
        public Dictionary<dalbeRel.Streets, StatFontPolicy> StreetFontPolicies = new Dictionary<dalbeRel.Streets, StatFontPolicy>();
    }

    public class StatFontPolicy
    {
        public FontOptions Primary;
        public FontOptions Usual;
        public FontOptions Secondary;
    }
}
