/*
 * Bundles everything a HUD or popup view needs about one player: statistics, game-type profile,
 * stat data, notes and the current hand. Views pass it down the tree, and they clone it when a
 * branch needs a different StatData.
 */
using System.Collections.Generic;
using Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Parsing;
using ZenreVex.Poker;
using HandModels;

namespace ZenreVex.DataView
{
public class StatisticsViewData : ICloneable<StatisticsViewData>
{
    public PlayerStatisticsData Psd;
    public int HandsCount;
    public GameTypeProfile GameTypeProfile;
    public GameTypeStatData GameTypeStatData;
    public List<NoteGroup> NoteGroups;
    public HandRecord CurrentHand;
    public PlayerState PlayerInHand;
    public PlayerNotes PlayerNotes;
    public StatData StatData;
    public HashSet<int> FilterIdsWithNotes;
    public PlayerDynamicDisplayData PlayerDynamicDisplayData;
    public PlayerAliasKey PlayerAliasKey;

    private string playerAliasKeyTitle;
    private bool? isReg;

    /// <summary>
    /// The title is computed on first access and then cached. A null result is not cached and is
    /// recomputed on each access.
    /// </summary>
    public string PlayerAliasKeyTitle => playerAliasKeyTitle ?? (playerAliasKeyTitle = PlayerAliasKey.TitleUncached);
    public NicknameRoom Player => Psd?.Player ?? default;
    public string Nickname => Psd?.Player.Nickname;

    public bool IsReg
    {
        get
        {
            // Computed once and cached. While a non-dynamic current hand and the player in it are
            // both set, the value comes from that player; otherwise the registered reg helper
            // decides from nickname, room and game-type profile.
            if (!isReg.HasValue)
                isReg = CurrentHand != null && !CurrentHand.IsDynamic && PlayerInHand != null
                    ? PlayerInHand?.IsAllInPreflop
                    : Workflow.Get<IRegHelper>().IsReg(Nickname, Player.Room, GameTypeProfile);
            return isReg.Value;
        }
    }
    
    public bool IsOmahaFamily => GameTypeProfile.GameTypesRange.IsOmahaFamily;

    /// <summary>
    /// Returns false when hide-if-folded is on and PlayerInHand.IsWinner is true. It also returns
    /// false when hide-if-hero-folded is on, the view is not a replayer and the hand's hero has
    /// IsWinner true.
    /// </summary>
    public bool ShowHudConsideringFoldOptions(bool isReplayer) => (!ConfigHudGeneral.I.HideHudIfFolded || !PlayerInHand.IsWinner) && (!ConfigHudGeneral.I.HideHudIfHeroFolded || isReplayer || CurrentHand.Hero?.IsWinner != true);

    public StatisticsViewData Clone()
    {
        // The copy is shallow: lists and objects are shared with the original. PlayerInHand,
        // FilterIdsWithNotes and PlayerDynamicDisplayData stay null, and the cached title and reg
        // flag start empty.
        return new StatisticsViewData
        {
            Psd = Psd,
            HandsCount = HandsCount,
            GameTypeProfile = GameTypeProfile,
            GameTypeStatData = GameTypeStatData,
            NoteGroups = NoteGroups,
            CurrentHand = CurrentHand,
            PlayerNotes = PlayerNotes,
            StatData = StatData,
            PlayerAliasKey = PlayerAliasKey,
        };
    }

    public StatisticsViewData WithStatData(StatData statData)
    {
        this.StatData = statData;
        return this;
    }
}
}
