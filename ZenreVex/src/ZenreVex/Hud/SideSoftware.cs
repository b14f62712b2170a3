/*
 * Other programs named by this enum, numbered from 0 in the order they are declared.
 */
namespace ZenreVex.Hud
{
    public enum SideSoftware
    {
        /// <summary>
        /// The numbers follow the member order, so adding a member anywhere but the end shifts
        /// every later value wherever a number is stored or compared.
        /// </summary>
        StarsHelper,
        PartyCaption,
        IPokerTools,
        PacificCaption,
        PacificCaption2,
        FullTiltCaption,
        SessionLord,
        StarsCaption,
        WPNTools,
        MPNTools,
        TableOptimizer,
        TableTamer,
        IntegratedModule,
        SitMobster,
        AceMatrix,
        CalsaLia,
        CalsaLiaPostFlop,
        CalsaLiaNextHand,
        AdvAutoFold,
        SplitUiPlayer,
        ChipzoneAutoPlayer,
        AirCallerFhUi,
        AirCaller,
        PartyCaptionHandHistory
    }
}
