/*
 * Declares the Rooms enum of poker rooms, a RoomsObsolete enum with a few legacy members, a
 * two-value RoomsPriority and TournamentSpeedTypes. Each Rooms member carries Name and
 * Abbreviation attributes, and subsets add ClassName, Supported, LimitObservedHands, HhConverters,
 * RoomNetwork, SideSoftware or PokerMasterAlternative. The enums hold only data: anything reading
 * these attributes by reflection gets exactly the values written here, so editing attribute text
 * changes what that code sees.
 */
using ZenreVex.Common;
using ZenreVex.Hud;

namespace ZenreVex.Poker
{
    /// <summary>
    /// Every value is written explicitly and the order of declaration does not follow the numbers,
    /// so reordering or inserting members changes no existing value. The numbers have gaps, for
    /// example 2, 5, 6, 8 and 17 to 20, and a cast such as (Rooms)2 still succeeds but yields a
    /// value with no named member and so no attributes. Enum.GetValues returns the members sorted
    /// by value, not in the order written here.
    /// </summary>
    public enum Rooms
    {
        /// <summary>
        /// Value 0, so default(Rooms) and any unset Rooms field hold Unrecognized; it carries
        /// Supported and a ClassName like the six rooms after it.
        /// </summary>
        [ClassName("Unrecognized")]
        [Supported]
        [Abbreviation("Unrecognized")]
        [Name("Unrecognized")]
        Unrecognized = 0,

        /// <summary>
        /// The first seven members, Unrecognized through Winamax, are the only ones with Supported
        /// and ClassName, and all of them except Unrecognized also have LimitObservedHands.
        /// </summary>
        [Abbreviation("PS")]
        [Supported]
        [LimitObservedHands]
        [ClassName("PokerStarsTableFrameClass")]
        [Name("PokerStars")]
        PokerStars = 10,

        /// <summary>
        /// Pacific and PartyPoker both have ClassName "#32770", so a match on class name alone
        /// cannot choose between these two rooms.
        /// </summary>
        [Abbreviation("PAC")]
        [LimitObservedHands]
        [Supported]
        [ClassName("#32770")]
        [Name("Pacific")]
        Pacific = 14,

        [Name("IPoker")]
        [Abbreviation("IP")]
        [LimitObservedHands]
        [Supported]
        [ClassName("Qt5QWindowOwnDCIcon")]
        IPoker = 13,

        /// <summary>
        /// The only member with a SideSoftware attribute; it receives an array holding the single
        /// value SideSoftware.PartyCaption.
        /// </summary>
        [Name("PartyPoker")]
        [Abbreviation("PP")]
        [SideSoftware(new[] { SideSoftware.PartyCaption })]
        [Supported]
        [ClassName("#32770")]
        [LimitObservedHands]
        PartyPoker = 11,

        /// <summary>
        /// The Name text is "Winning" while the member is WinningPokerNetwork, so a search by Name
        /// string must use the attribute text; Ignition ("IgnitionCasino") and PlanetWin365
        /// (abbreviation "HIVE") differ from their identifiers in the same way.
        /// </summary>
        [ClassName("ATL:099AACD8")]
        [Supported]
        [LimitObservedHands]
        [Abbreviation("WPN")]
        [Name("Winning")]
        WinningPokerNetwork = 15,

        [LimitObservedHands]
        [Supported]
        [Abbreviation("WNX")]
        [ClassName("ApolloRuntimeContentWindow")]
        [Name("Winamax")]
        Winamax = 9,

        /// <summary>
        /// From here on no member has Supported, ClassName or LimitObservedHands; most carry only
        /// Name and Abbreviation.
        /// </summary>
        [Abbreviation("MPN")]
        [Name("Microgaming")]
        Microgaming = 7,

        [Name("Dollaro")]
        [Abbreviation("DBG")]
        Dollaro = 12,

        /// <summary>
        /// HhConverters takes one or more HhConverters values: BetSense, MonkeyBet, WWin and
        /// SvenskaSpelPoker list only AdvancedPokerTools, while PokerMIRA and RedArgentinaDePoker
        /// list it together with KingsConverter.
        /// </summary>
        [Abbreviation("BETS")]
        [HhConverters(HhConverters.AdvancedPokerTools)]
        [Name("BetSense")]
        BetSense = 3,

        [Name("MonkeyBet")]
        [HhConverters(HhConverters.AdvancedPokerTools)]
        [Abbreviation("MONB")]
        MonkeyBet = 4,

        [Name("GG Network")]
        [Abbreviation("GG")]
        GGNet = 16,

        /// <summary>
        /// RoomNetwork names another member of this same enum; ChicoNetwork (80) is declared
        /// further down, which C# allows for constants inside the enum body. BetOnline,
        /// SportsBetting and TigerGaming point to ChicoNetwork, which itself has no RoomNetwork
        /// attribute.
        /// </summary>
        [RoomNetwork(ChicoNetwork)]
        [Name("BetOnline")]
        [Abbreviation("BON")]
        BetOnline = 21,

        [Abbreviation("CLMB")]
        [Name("Colombia Poker Live")]
        [RoomNetwork(AconcaguaPoker)]

        ColombiaPokerLive = 25,

        [Abbreviation("EUB")]
        [Name("Europe-bet.com")]
        EuropeBetCom = 26,

        [Abbreviation("FTR")]
        [Name("FTR Poker")]
        FTRPoker = 27,

        [Name("Poker GDFPLAY")]
        [Abbreviation("GDF")]
        PokerGDFPLAY = 28,

        [Abbreviation("HR")]
        [Name("Highrollers")]
        Highrollers = 29,

        [Abbreviation("PMAN")]
        [Name("Poker Mania")]
        PokerMania = 31,

        [Name("Poker MIRA")]
        [Abbreviation("MIRA")]
        [HhConverters(HhConverters.AdvancedPokerTools,HhConverters.KingsConverter)]
        PokerMIRA = 32,

        [Abbreviation("PDOM")]
        [Name("Pokerdom.com")]
        PokerDom = 33,

        [Name("Pokermatch")]
        [Abbreviation("PMTCH")]
        Pokermatch = 34,

        [HhConverters(HhConverters.AdvancedPokerTools, HhConverters.KingsConverter)]
        [Name("RedArgentinaDePoker")]
        [Abbreviation("RA")]
        RedArgentinaDePoker = 35,

        [Abbreviation("SBR")]
        [Name("Sekabet")]
        Sekabet = 37,

        [Abbreviation("SPP")]
        [Name("SpartanPoker.com")]
        SpartanPokerCom = 38,

        [RoomNetwork(ChicoNetwork)]
        [Abbreviation("SPG")]
        [Name("SportsBetting")]
        SportsBetting = 39,

        [RoomNetwork(ChicoNetwork)]
        [Abbreviation("TG")]
        [Name("TigerGaming")]
        TigerGaming = 40,

        [Abbreviation("VZLA")]
        [Name("Venezuela Poker Live")]
        VenezuelaPokerLive = 41,

        [Name("Vbet")]
        [Abbreviation("VBET")]
        Vbet = 46,

        [Name("Win2Day")]
        [Abbreviation("W2D")]
        Win2Day = 47,

        [Abbreviation("WWIN")]
        [HhConverters(HhConverters.AdvancedPokerTools)]
        [Name("WWin")]
        WWin = 48,

        /// <summary>
        /// PokerMaster itself has no PokerMasterAlternative attribute; that marker appears on
        /// members from PPPoker (60) onward, though not on all of them, for example Baazi, Adda52
        /// and SwCPoker lack it.
        /// </summary>
        [Name("PokerMaster")]
        [Abbreviation("PMS")]
        PokerMaster = 49,

        [Name("PlanetWin365")]
        [Abbreviation("HIVE")]
        PlanetWin365 = 50,

        /// <summary>
        /// AconcaguaPoker (51) is the member that nine others name through RoomNetwork:
        /// ColombiaPokerLive and the eight members from BrasilPokerLive to PeruPokerLive. It
        /// carries no RoomNetwork attribute itself.
        /// </summary>
        [Name("Aconcagua Poker")]
        [Abbreviation("ACON")]
        AconcaguaPoker = 51,

        [Name("Brasil Poker Live")]
        [Abbreviation("BZLVP")]
        [RoomNetwork(AconcaguaPoker)]
        BrasilPokerLive = 52,

        [Name("Sur Poker De Las Americas")]
        [Abbreviation("PDLA")]
        [RoomNetwork(AconcaguaPoker)]
        SurPokerDeLasAmericas = 53,

        [Name("Chile Poker Live")]
        [Abbreviation("CHLVP")]
        [RoomNetwork(AconcaguaPoker)]
        ChilePokerLive = 54,

        [Name("Bolivia Poker Live")]
        [Abbreviation("BLLP")]
        [RoomNetwork(AconcaguaPoker)]
        BoliviaPokerLive = 55,

        [RoomNetwork(AconcaguaPoker)]
        [Abbreviation("CSTLP")]
        [Name("Costa Rica Poker Live")]
        CostaRicaPokerLive = 56,

        [Name("Guarani Poker Live")]
        [RoomNetwork(AconcaguaPoker)]
        [Abbreviation("GRLP")]
        GuaraniPokerLive = 57,

        [Abbreviation("MEXLP")]
        [RoomNetwork(AconcaguaPoker)]
        [Name("Mexico Poker Live")]
        MexicoPokerLive = 58,

        [Abbreviation("PRLP")]
        [Name("Peru Poker Live")]
        [RoomNetwork(AconcaguaPoker)]
        PeruPokerLive = 59,

        [PokerMasterAlternative]
        [Name("PPPoker")]
        [Abbreviation("PPP")]
        PPPoker = 60,

        [Name("PokerKingdom")]
        [Abbreviation("PKDOM")]
        [PokerMasterAlternative]
        PokerKingdom = 61,

        [Abbreviation("PKNG")]
        [Name("PokerKing")]
        [PokerMasterAlternative]
        PokerKing = 62,

        [Name("FishPokers")]
        [PokerMasterAlternative]
        [Abbreviation("FSHP")]
        FishPokers = 63,

        [Name("OH Poker")]
        [Abbreviation("OHP")]
        [PokerMasterAlternative]
        OhPoker = 64,

        [Name("OnePS")]
        [Abbreviation("ONEP")]
        [PokerMasterAlternative]
        OnePS = 65,

        [Name("PokerClans")]
        [Abbreviation("PCLNS")]
        [PokerMasterAlternative]
        PokerClans = 66,

        [Abbreviation("KKP")]
        [Name("KKPoker")]
        [PokerMasterAlternative]
        KKPoker = 67,

        [PokerMasterAlternative]
        [Name("PokerCommunity")]
        [Abbreviation("PCOM")]
        PokerCommunity = 68,

        [Name("RedDragon")]
        [PokerMasterAlternative]
        [Abbreviation("REDD")]
        RedDragon = 69,

        [PokerMasterAlternative]
        [Abbreviation("WPK")]
        [Name("WePoker")]
        WePoker = 70,

        [PokerMasterAlternative]
        [Abbreviation("PTTPK")]
        [Name("PotatoPoker")]
        PotatoPoker = 71,

        [PokerMasterAlternative]
        [Name("AllInAsia")]
        [Abbreviation("ALIA")]
        AllInAsia = 72,

        [PokerMasterAlternative]
        [Name("UPoker")]
        [Abbreviation("UPOK")]
        UPoker = 73,

        /// <summary>
        /// Declared after UPoker (73) but holds 1, the lowest nonzero value, so (Rooms)1 is Baazi
        /// and Enum.GetValues lists it right after Unrecognized, ahead of BetSense (3).
        /// </summary>
        [Abbreviation("BZI")]
        [Name("Baazi")]
        Baazi = 1,

        [Abbreviation("ADA")]
        [Name("Adda52")]
        Adda52 = 74,

        [HhConverters(HhConverters.AdvancedPokerTools)]
        [Name("SvenskaSpelPoker")]
        [Abbreviation("SVSP")]
        SvenskaSpelPoker = 75,

        [Abbreviation("NSTK")]
        [Name("9stacks")]
        NineStacks = 76,

        [Name("PokerTime")]
        [Abbreviation("PKTM")]
        [PokerMasterAlternative]
        PokerTime = 77,

        [PokerMasterAlternative]
        [Abbreviation("PNDA")]
        [Name("PandaPoker")]
        PandaPoker = 78,

        [PokerMasterAlternative]
        [Abbreviation("PBRS")]
        [Name("PokerBROS")]
        PokerBROS = 79,

        [Abbreviation("CHC")]
        [Name("Chico")]
        ChicoNetwork = 80,

        [Name("Khelo365.com")]
        [Abbreviation("K365")]
        Khelo365 = 81,

        [PokerMasterAlternative]
        [Abbreviation("COP")]
        [Name("CityOfPoker")]
        CityOfPoker = 82,

        [Abbreviation("SWC")]
        [Name("SwC Poker")]
        SwCPoker = 83,

        [Abbreviation("PSNT")]
        [Name("PokerSaint")]
        PokerSaint = 84,

        [Name("PokerHigh")]
        [Abbreviation("PKH")]
        PokerHigh = 85,

        [Name("IgnitionCasino")]
        [Abbreviation("IGNC")]
        Ignition = 86,

        [PokerMasterAlternative]
        [Name("DPZX")]
        [Abbreviation("DPZH")]
        DPZX = 87,

        [PokerMasterAlternative]
        [Name("Pokio")]
        [Abbreviation("PKO")]
        Pokio = 88,

        [Name("SupremaPoker")]
        [Abbreviation("SPMA")]
        [PokerMasterAlternative]
        SupremaPoker = 89,

        [PokerMasterAlternative]
        [Abbreviation("XPK")]
        [Name("X-Poker")]
        Xpoker = 90,

        [Name("ClubGG")]
        [PokerMasterAlternative]
        [Abbreviation("CGG")]
        Clubgg = 91,

        [Abbreviation("ITP")]
        [Name("Intertops")]
        Intertops = 92,

        [Name("Mr.Poker")]
        [PokerMasterAlternative]
        [Abbreviation("MRPK")]
        MrPoker = 93,

        [Name("Pokerrr 2")]
        [Abbreviation("PRR2")]
        [PokerMasterAlternative]
        Pokerrr2 = 94,

        [Name("Peoples Poker")]
        [Abbreviation("PPR")]
        PeoplesPoker = 95,

        [Name("CoinPoker")]
        [Abbreviation("CPR")]
        [PokerMasterAlternative]
        CoinPoker = 96,

        [Name("HighStakes")]
        [Abbreviation("HST")]
        HighStakes = 97,

        [Abbreviation("YJB")]
        [Name("YueJuBa")]
        [PokerMasterAlternative]
        YueJuBa = 98,

        [Name("Poker4U")]
        [PokerMasterAlternative]
        [Abbreviation("P4U")]
        Poker4U = 99,

        [Name("Wepoker Plus")]
        [PokerMasterAlternative]
        [Abbreviation("WPKP")]
        WePokerPlus = 100,

        [Name("PokerWorld")]
        [Abbreviation("PWD")]
        [PokerMasterAlternative]
        PokerWorld = 101,

        [PokerMasterAlternative]
        [Abbreviation("JKPK")]
        [Name("JackPoker")]
        JackPoker = 102,

        [Name("Pokerman")]
        [Abbreviation("PKMN")]
        [PokerMasterAlternative]
        PokerMan = 103,

        [PokerMasterAlternative]
        [Name("PokerNow")]
        [Abbreviation("PKNW")]
        PokerNow = 104,

        [Name("PokerHub")]
        [Abbreviation("PKHB")]
        [PokerMasterAlternative]
        PokerHub = 105,

        [PokerMasterAlternative]
        [Abbreviation("PKRM")]
        [Name("PokerRoom")]
        PokerRoom = 106,

        [Abbreviation("TBPN")]
        [Name("TribalPioneer")]
        [PokerMasterAlternative]
        TribalPioneer = 107,
    }

    /// <summary>
    /// Six room members reuse the numbers they have in Rooms (PokerStars 10, PartyPoker 11, IPoker
    /// 13, Pacific 14, WPN 15, Winamax 9), so a numeric cast maps each to its Rooms counterpart,
    /// with WPN becoming WinningPokerNetwork. Some attribute text differs: IPoker's ClassName is
    /// "PTIODEVICE" here and Pacific's Abbreviation is "888".
    /// </summary>
    public enum RoomsObsolete
    {
        [ClassName("PokerStarsTableFrameClass")]
        [Name("PokerStars")]
        [Abbreviation("PS")]
        PokerStars = 10,

        [Name("PartyPoker")]
        [Abbreviation("PP")]
        [ClassName("#32770")]
        PartyPoker = 11,


        [ClassName("PTIODEVICE")]
        [Abbreviation("IP")]
        [Name("IPoker")]
        IPoker = 13,

        [Abbreviation("888")]
        [ClassName("#32770")]
        [Name("Pacific")]
        Pacific = 14,

        [Abbreviation("WPN")]
        [Name("WPN")]
        [ClassName("ATL:099AACD8")]
        WPN = 15,

        [Abbreviation("WNX")]
        [Name("Winamax")]
        [ClassName("ApolloRuntimeContentWindow")]
        Winamax = 9,

        [ClassName("Unrecongnized")]
        [Abbreviation("UNREC")]
        [Name("Unrecognized  ")]
        Unrecognized = 10,
    }

    /// <summary>
    /// High is 0 and therefore the default; Low is 1.
    /// </summary>
    public enum RoomsPriority
    {
        High,
        Low
    }

    /// <summary>
    /// Numbered 1 to 3 with no zero member, so default(TournamentSpeedTypes) is 0 and matches no
    /// name.
    /// </summary>
    public enum TournamentSpeedTypes
    {
        Normal = 1,
        Turbo = 2,
        SuperTurbo = 3
    }
}
