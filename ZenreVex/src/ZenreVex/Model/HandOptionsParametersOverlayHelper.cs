/*
 * Reads hand-level filter options (blinds, stakes, game type, straddles, seat roles) from a
 * dictionary keyed by HandOptionParameters into nullable booleans, Range objects and a nullable
 * position. The fields stay unset until Build copies values from the stored dictionary through the
 * base-class helpers.
 */
using System.Collections.Generic;
using ZenreVex.Poker;
using ZenreVex.Common;
namespace ZenreVex.Model
{
    public class HandOptionsParametersOverlayHelper : EnumParametersHelper<HandOptionParameters>
    {
        public Range BigBlindRange;
        public bool? HeroOnBB;
        public bool? HeroOnSB;
        public bool? HeroOnSbOrBB;
        public Range ChipsumRange;
        public Range PlayersInHandRange;
        public bool? IsZoom;
        public Range AnteRange;
        public bool? IsFishOnBB;
        public bool? IsFishOnSB;
        public bool? IsFishOnSBorBB;
        public bool? IsRegsOnBlinds;
        public bool? IsSomebodyPostedBlindsOutOfQueue;
        public bool? IsHeroOnStraddle;
        public bool? HasStraddle;
        public bool? HasNoStraddle;
        public bool? IsFishOnStraddle;
        public bool? IsRegOnStraddle;
        public bool? IsOmaha;
        public bool? IsOmahaFive;
        public bool? IsTexasHoldem;
        public bool? IsShortDeck;
        public Range BBHiddenRange;
        public Range BuyInHiddenRange;
        /// <summary>
        /// Snapshot of _playersPosition taken by Build; null before Build or when the key is
        /// missing.
        /// </summary>
        public Positions? PlayersPosition;
        /// <summary>
        /// Recomputed on every access: the stored double is truncated to int and cast to Positions,
        /// so 3.9 becomes 3; the cast accepts any int, whether or not it names a Positions member.
        /// </summary>
        public Positions? _playersPosition => Pars.TryGetValue(HandOptionParameters.PlayersPosition, out double pos) ? (Positions?)(int)pos : null;

        public HandOptionsParametersOverlayHelper(Dictionary<HandOptionParameters, double> pars) : base(pars)
        {
        }

        public HandOptionsParametersOverlayHelper Build()
        {
            // Two-key range; null when neither BBLeft nor BBRight is set, otherwise missing bounds
            // default to 0 and +inf.
            BigBlindRange = GetRange(HandOptionParameters.BBLeft, HandOptionParameters.BBRight);
            HeroOnBB = GetBool(HandOptionParameters.HeroOnBb);
            HeroOnSB = GetBool(HandOptionParameters.HeroOnSB);
            HeroOnSbOrBB = GetBool(HandOptionParameters.HeroOnSBOrBB);
            ChipsumRange = GetRange(HandOptionParameters.ChipsumLeft, HandOptionParameters.ChipsumRight);
            PlayersInHandRange = GetRange(HandOptionParameters.PlayersInHandLeft, HandOptionParameters.PlayersInHandRight);
            IsZoom = GetBool(HandOptionParameters.IsZoom);
            // Game-type flags come from independent keys, so more than one of IsOmaha,
            // IsOmahaFive, IsShortDeck and IsTexasHoldem can be true at once.
            IsOmaha = GetBool(HandOptionParameters.IsOmaha);
            IsOmahaFive = GetBool(HandOptionParameters.IsOmahaFive);
            IsShortDeck = GetBool(HandOptionParameters.IsShortDeck);
            IsTexasHoldem = GetBool(HandOptionParameters.IsTexasHoldem);
            AnteRange = GetRange(HandOptionParameters.AnteLeft, HandOptionParameters.AnteRight);
            IsFishOnBB = GetBool(HandOptionParameters.FishOnBB);
            IsFishOnSB = GetBool(HandOptionParameters.FishOnSB);
            IsFishOnSBorBB = GetBool(HandOptionParameters.FishOnSBorBB);
            IsRegsOnBlinds = GetBool(HandOptionParameters.RegsOnBlinds);
            IsSomebodyPostedBlindsOutOfQueue = GetBool(HandOptionParameters.SomebodyPostedBlindsOutOfQueue);
            HasStraddle = GetBool(HandOptionParameters.HasStraddle);
            HasNoStraddle = GetBool(HandOptionParameters.HasNoStraddle);
            IsFishOnStraddle = GetBool(HandOptionParameters.IsFishOnStraddle);
            IsRegOnStraddle = GetBool(HandOptionParameters.IsRegOnStraddle);
            IsHeroOnStraddle = GetBool(HandOptionParameters.HeroOnStraddle);
            // Hidden ranges read only the right key and start at 0, so they are never null:
            // BBHiddenRight = 50 gives Range(0, 50), no key gives Range(0, +inf).
            BBHiddenRange = new Range(0, GetDouble(HandOptionParameters.BBHiddenRight) ?? double.PositiveInfinity);
            BuyInHiddenRange = new Range(0, GetDouble(HandOptionParameters.BuyInHiddenRight) ?? double.PositiveInfinity);
            PlayersPosition = _playersPosition;
            return this;
        }
    }
}
