/*
 * Fluent builder in which each member except Build changes one DisplayOptions held in a field and
 * returns the builder, so calls chain and Build returns that field. Player members set Position,
 * Hero members set HerosPosition, and each XvsY shortcut chains one of each. Flag properties only
 * ever set their booleans to true.
 */
using h2ncoreNet;
using dalbeRel;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.Model.Builders
{
    public class DisplayOptionsBuilder
    {
        /// <summary>
        /// Every chained call works on this field; the parameterless constructor starts from a new
        /// DisplayOptions, the other from the one passed in.
        /// </summary>
        public DisplayOptions _displayOptions = new DisplayOptions();

        public DisplayOptionsBuilder()
        {
        }

        public DisplayOptionsBuilder(DisplayOptions displayOptions)
        {
            _displayOptions = displayOptions;
        }

        public DisplayOptionsBuilder IsReg => Change(options => options.IsReg = true);

        public DisplayOptionsBuilder IsFish => Change(options => options.IsFish = true);

        /// <summary>
        /// Gives a range starting at zero, e.g. HandsCountMax(500) sets Range(0, 500).
        /// </summary>
        public DisplayOptionsBuilder HandsCountMax(int right) => HandsCount(0, right);

        /// <summary>
        /// Leaves the upper end unbounded, e.g. HandsCountMin(100) sets Range(100, +∞). Each
        /// hands-count call replaces the whole range, so HandsCountMin(100).HandsCountMax(500) ends
        /// as 0 to 500, not 100 to 500.
        /// </summary>
        public DisplayOptionsBuilder HandsCountMin(int left) => Change(h =>h.HandsRange = new Range(left, double.PositiveInfinity));

        public DisplayOptionsBuilder HandsCount(int left, int right) => Change(h => h.HandsRange = new Range(left, right));

        /// <summary>
        /// The first part sets Position and the second sets HerosPosition, e.g. COvsEP sets
        /// Position to CO and HerosPosition to the six early seats combined.
        /// </summary>
        public DisplayOptionsBuilder MP1vsMP2 => PlayerMP1.HeroMP2;

        public DisplayOptionsBuilder COvsEP => PlayerCO.HeroEP;

        public DisplayOptionsBuilder BTNvsEP => PlayerBTN.HeroEP;

        public DisplayOptionsBuilder SBvsEP => PlayerSB.HeroEP;

        public DisplayOptionsBuilder BBvsEP => PlayerBB.HeroEP;

        public DisplayOptionsBuilder BTNvsCO => PlayerBTN.HeroCO;

        public DisplayOptionsBuilder SBvsCO => PlayerSB.HeroCO;

        public DisplayOptionsBuilder BBvsCO => PlayerBB.HeroCO;

        public DisplayOptionsBuilder SBvsBTN => PlayerSB.HeroBTN;

        public DisplayOptionsBuilder BBvsBTN => PlayerBB.HeroBTN;


        /// <summary>
        /// The six seats are combined with bitwise OR into one Positions value, so one setting
        /// covers all of them.
        /// </summary>
        public DisplayOptionsBuilder PlayerEP => PlayerPosition(Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2);

        public DisplayOptionsBuilder PlayerMP1 => PlayerPosition(Positions.MP1);

        public DisplayOptionsBuilder PlayerMP2 => PlayerPosition(Positions.MP2);
        
        public DisplayOptionsBuilder PlayerCO => PlayerPosition(Positions.CO);

        public DisplayOptionsBuilder PlayerBTN => PlayerPosition(Positions.BTN);

        public DisplayOptionsBuilder PlayerSB => PlayerPosition(Positions.SB);

        public DisplayOptionsBuilder PlayerBB => PlayerPosition(Positions.BB);

        public DisplayOptionsBuilder PlayerBlinds => PlayerPosition(Positions.SB | Positions.BB);



        /// <summary>
        /// Hero members go through VillainPosition, which writes HerosPosition.
        /// </summary>
        public DisplayOptionsBuilder HeroEP => VillainPosition(Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2);

        public DisplayOptionsBuilder HeroMP1 => VillainPosition(Positions.MP1);

        public DisplayOptionsBuilder HeroMP2 => VillainPosition(Positions.MP2);

        public DisplayOptionsBuilder HeroCO => VillainPosition(Positions.CO);

        public DisplayOptionsBuilder HeroBTN => VillainPosition(Positions.BTN);

        public DisplayOptionsBuilder HeroSB => VillainPosition(Positions.SB);

        public DisplayOptionsBuilder HeroBB => VillainPosition(Positions.BB);

        public DisplayOptionsBuilder HeroBlinds => VillainPosition(Positions.SB | Positions.BB);

        public DisplayOptionsBuilder IsOutOfPositionToHeroPreflop => Change(options => options.IsOutOfPositionToHeroPreflop = true);

        public DisplayOptionsBuilder IsInPositionToHeroPreflop => Change(options => options.IsInPositionToHeroPreflop = true);

        /// <summary>
        /// Overwrites any earlier Position, so the last Player call in a chain wins.
        /// </summary>
        public DisplayOptionsBuilder PlayerPosition(Positions pos)
        {
            _displayOptions.Position = pos;
            return this;
        }

        /// <summary>
        /// Writes HerosPosition, not a separate villain field; the last Hero call in a chain wins.
        /// </summary>
        public DisplayOptionsBuilder VillainPosition(Positions pos)
        {
            _displayOptions.HerosPosition = pos;
            return this;
        }

        /// <summary>
        /// The action runs immediately against the current options, before the builder is returned
        /// for the next call.
        /// </summary>
        public DisplayOptionsBuilder Change(System.Action<DisplayOptions> action)
        {
            action(_displayOptions);
            return this;
        }

        public DisplayOptions Build() => _displayOptions;
    }
}
