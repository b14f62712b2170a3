/*
 * Keeps build contexts per seat, each with a flag for stacksizes read from the last hand, and
 * finds them by seat number.
 */
using HandFrameBuilding;
using Gurock.SmartInspect;
using ZenreVex.ParseAndProcess.Helpers;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.HandScreening
{
    public class PlayersVerifiedEventArgs
    {
        public PlayerIdInfoSet VerifiedPlayers;
    }
    public class PlayerStateBuildContext
    {
        public int SeatNmb;

        public PlayerStateBuildContext(int seatNmb)
        {
            SeatNmb = seatNmb;
        }

        public bool IsStacksizeReadFromLastHand = false;
    }

    public class PlayerStatesBuildContext
    {
        public PlayerStateBuildContext FindPlayerContext(int seatNmb)
        {
            // Returns the first match, or null if there is none. AddPlayerStateContext does not
            // check for duplicates, so a later context for the same seat is never found here.
            return PlayersContexts.FirstOrDefault(contect => contect.SeatNmb == seatNmb);
        }

        public void AddPlayerStateContext(PlayerStateBuildContext playerContext)
        {
            PlayersContexts.Add(playerContext);
        }

        public List<PlayerStateBuildContext> PlayersContexts = new List<PlayerStateBuildContext>();
    }
}
