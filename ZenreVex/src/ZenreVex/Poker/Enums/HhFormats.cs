/*
 * Undefined is 0 and so the default; the rest count up from 1, so PartyPokerV2 is 9.
 */
namespace ZenreVex.Poker.Enums
{
    public enum HhFormats
    {
        Undefined,
        PokerStars,
        Wpn,
        WpnV2,
        Pacific,
        PartyPoker,
        Winamax,
        IPoker,
        HMPokerMaster,
        PartyPokerV2
    }
}
