/*
 * Reads and writes colour markers for player alias keys.
 */
using ZenreVex.Model;

namespace ZenreVex.Database
{
    public interface IColorMarkersProvider
    {
        /// <summary>
        /// The marker set by the user is read apart from the resolved result, which also takes a
        /// game type profile used to check whether the player is a regular.
        /// </summary>
        void SetMarker(PlayerAliasKey player, ColorMarker marker);
        ColorMarkerResult GetMarker(PlayerAliasKey player, GameTypeProfile gametypeToCheckReg);
        ColorMarker GetMarkerSetByUser(PlayerAliasKey player);
    }
}
