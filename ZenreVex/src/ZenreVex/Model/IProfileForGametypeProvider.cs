namespace ZenreVex.Model
{
    public interface IProfileForGametypeProvider
    {
        HudProfile GetDefaultHudProfile(Poker.GameTypesRange gameType);

        PopupProfile GetPopupProfile(Poker.GameTypesRange gameType);

        HudProfileHotKeyOptions GetHudProfileHotKeyOptions(Poker.GameTypesRange gameType);
    }
}
