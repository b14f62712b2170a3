/*
 * Passes per-seat player contexts on to its PlayerStatesBuildContext, which keeps them in
 * insertion order.
 */
namespace ZenreVex.HandScreening
{
    public class HandBuildContext
    {
        public void AddPlayerStateContext(PlayerStateBuildContext playerContext)
        {
            PlayerStatesBuildContext.AddPlayerStateContext(playerContext);
        }

        public PlayerStatesBuildContext PlayerStatesBuildContext = new PlayerStatesBuildContext();
    }
}
