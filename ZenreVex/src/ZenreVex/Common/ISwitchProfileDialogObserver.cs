/*
 * Observer callbacks for profile and game type switches, each given a profile id.
 */
using ZenreVex.Model;

namespace ZenreVex.Common
{
    public interface ISwitchProfileDialogObserver
    {
        void OnProfileSwitched(GameTypeProfile gameType, int profileId);
        void OnGameTypeSwitched(GameTypeProfile gameType, int profileId);
    }
}
