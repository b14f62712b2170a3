/*
 * Holds the display settings for the hand view: colors as strings, font sizes, layout flags and
 * how amounts are shown. The settings are written as protobuf to HandView.cg in the config
 * directory, and the static Instance loads them once. GetActionForeground picks a text color by
 * seat position, and GetCardBackground picks a card color by suit. Both read the color fields
 * directly.
 */
using System;
using System.Windows;
using Common;
using dalbeRel;
using ProtoBuf;
using ZenreVex.Poker;

namespace ZenreVex.Config
{
    [ProtoContract]
    [Config]
    [ViewModel(typeof(ConfigHandViewViewModel))]
    public class ConfigHandView : SingleFileObject<ConfigHandView>
    {
        static ConfigHandView instance;
        /// <summary>
        /// The first access builds the object and loads the saved file; every later access returns
        /// the cached object.
        /// </summary>
        public static ConfigHandView Instance => instance ?? (instance = new ConfigHandView().Load());

        [ProtoMember(1)]
        public string BackgroundColor = "#FF262626";
        /// <summary>
        /// This is the backing field for SeparatorColor. Protobuf member 2 is read and written
        /// through the property, not through this field.
        /// </summary>
        string _seprotorColor = "#FF3D3D3D";
        [ProtoMember(2)]
        public string SeparatorColor { get => _seprotorColor; set => _seprotorColor = value; }
        [ProtoMember(3)]
        public string UtgColor = "#FFC90004";
        [ProtoMember(4)]
        public string Utg1Color = "#FFDE2D31";
        [ProtoMember(5)]
        public string Utg2Color = "#FFCC5456";
        [ProtoMember(6)]
        public string MpColor = "#FFE68D00";
        [ProtoMember(7)]
        public string Mp1Color = "#FFCF8157";
        [ProtoMember(8)]
        public string Mp2Color = "#FFD98729";
        [ProtoMember(9)]
        public string COColor = "#FFD6D601";
        [ProtoMember(10)]
        public string BtnColor = "#FF00D600";
        [ProtoMember(11)]
        public string SBColor = " #FF00D4D4";
        [ProtoMember(12)]
        public string BBColor = "#FF9803DB";
        [ProtoMember(13)]
        public string HeartsColor = "#FF960004";
        [ProtoMember(14)]
        public string DiamondsColor = "#FF0058A6";
        [ProtoMember(15)]
        public string SpadesColor = "#FF616161";
        [ProtoMember(16)]
        public string ClubsColor = "#FF009100";

        [ProtoMember(17)]
        public string PotColor = "#FFCFCFCF";
        [ProtoMember(18)]
        public string InfoColor = "#FFC9C9C9";
        [ProtoMember(19)]
        public string GroupColor = "#FFD6D6D6";

        /// <summary>
        /// This field has no initializer, so ActionSeparator stays null until it is set or loaded
        /// from the file.
        /// </summary>
        string _actionSeprator;
        [ProtoMember(20)]
        public string ActionSeparator { get => _actionSeprator; set => _actionSeprator = value; }

        [ProtoMember(21)]
        public bool AmountInDollars;
        /// <summary>
        /// IsRequired makes protobuf-net write the value even when it is false. Without it, a saved
        /// false would be skipped on write and would reload as the initializer's true. Members 29,
        /// 35, 41 and 42 use it for the same reason.
        /// </summary>
        [ProtoMember(22, IsRequired = true)]
        public bool AmountInBB = true;

        [ProtoMember(23)]
        public bool ToNotShowAmount;
        [ProtoMember(24)]
        public bool IsSpaceInAction;

        [ProtoMember(25)]
        public double ActionFontSize = 20;
        [ProtoMember(26)]
        public double PotFontSize = 13;
        [ProtoMember(27)]
        public double GroupFontSize = 13;
        [ProtoMember(28)]
        public double InfoFontSize = 13;

        /// <summary>
        /// By default all actions go on one row; the two flags below start false.
        /// </summary>
        [ProtoMember(29, IsRequired = true)]
        public bool IsAllActionInOneRow = true;
        [ProtoMember(30)]
        public bool IsOneActionRoundInOneRow;
        [ProtoMember(31)]
        public bool IsEveryActionInOneRow;
        [ProtoMember(32)]
        public bool IsPotUnderBoardCards;
        [ProtoMember(33)]
        public bool IsPotInScopes;
        [ProtoMember(34)]
        public bool IsGroupAboveBoardCards;
        [ProtoMember(35, IsRequired = true)]
        public bool IsHerosActionBold = true;
        [ProtoMember(36)]
        public double HerosActionFontSize = 20;
        [ProtoMember(37)]
        public bool IsPotAboveBoardCards;
        [ProtoMember(38)]
        public bool IsGroupUnderBoardCards;
        [ProtoMember(39)]
        public string CardsAbbreviationForeground = "White";

        [ProtoMember(40)]
        public bool ShowBlindsLevelBeforeCards;

        [ProtoMember(41, IsRequired = true)]
        public bool ShowAnte = true;
        [ProtoMember(42, IsRequired = true)]
        public bool AutoReplay = true;
        [ProtoMember(43)]
        public double CardsWidth = 22.0;
        [ProtoMember(44)]
        public bool ShowEffStacksize;

        [ProtoMember(45)]
        public double StacksizeFontSize = 13;
        [ProtoMember(46)]
        public string StraddleColor = "Yellow";

        /// <summary>
        /// These margins have no ProtoMember, so they are never saved, and every load keeps these
        /// initial values.
        /// </summary>
        public double CardLeftMargin = 2.0;
        public double ActionLeftMargin = 4;
        public double PreflopActionMinWidth = 60;
        public double PotLeftMargin = 2.0;

        /// <summary>
        /// This is true only when the group is placed neither above nor under the board cards. For
        /// example, both flags false gives true, and either flag true gives false.
        /// </summary>
        public bool IsGroupToTheLeftOfCards
        {
            get
            {
                return !IsGroupAboveBoardCards && !IsGroupUnderBoardCards;
            }
        }

        /// <summary>
        /// The file path is the config directory plus "\HandView.cg".
        /// </summary>
        public ConfigHandView() : base(new SaveLoadObjectProto(), Directories.Config + "\\" + "HandView" + ".cg")
        {
        }

        /// <summary>
        /// Returns the color field for the given seat; Straddle uses StraddleColor. Any position
        /// without a case throws NotImplementedException.
        /// </summary>
        public string GetActionForeground(Positions position)
        {
            switch (position)
            {
                case Positions.BB:
                    return BBColor;
                case Positions.SB:
                    return SBColor;
                case Positions.BTN:
                    return BtnColor;
                case Positions.CO:
                    return COColor;
                case Positions.MP2:
                    return Mp2Color;
                case Positions.MP1:
                    return Mp1Color;
                case Positions.MP:
                    return MpColor;
                case Positions.UTG2:
                    return Utg2Color;
                case Positions.UTG1:
                    return Utg1Color;
                case Positions.UTG:
                    return UtgColor;
                case Positions.Straddle:
                    return StraddleColor;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Returns the color field for the given suit. A value other than the four suits throws
        /// NotImplementedException.
        /// </summary>
        public string GetCardBackground(Suits suit)
        {
            if (suit == Suits.Clubs)
                return ClubsColor;
            if (suit == Suits.Hearts)
                return HeartsColor;
            if (suit == Suits.Spades)
                return SpadesColor;
            if (suit == Suits.Diamonds)
                return DiamondsColor;

            throw new NotImplementedException();
        }
    }
}
