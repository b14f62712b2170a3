using System.Collections.Generic;
using System.Linq;
using ActionFiltering;
using App.Choices;
using Gurock.SmartInspect;

namespace HandFrameBuilding
{
    /// <summary>
    /// The seats of a partial hand frame, looked up by seat number, player or dealer flag.
    /// </summary>
    public class FrameSeats
    {
        public List<FrameSeat> Participants = new List<FrameSeat>();
        public List<FrameSeat> Items => Participants;

        /// <summary>
        /// How many seats take part in the hand; null until one is counted.
        /// </summary>
        public int? ParticipantCount;

        public int SeatCount => Participants.Count;

        /// <summary>
        /// Someone is to act: a seat shows its bet marker.
        /// </summary>
        public bool HasActivePlayer() => Participants.Any(seat => seat.IsActive == true);

        /// <summary>
        /// How many seats had their in-hand flag read.
        /// </summary>
        public int KnownInPlayFlagsCount() => Participants.Count(seat => seat.IsInPlay.HasValue);

        public FrameSeat GetDealerSeat() => Participants.FirstOrDefault(seat => seat.Dealer == true);
        public FrameSeat Dealer() => GetDealerSeat();


        /// <summary>
        /// The seat the frame is anchored on: the dealer's.
        /// </summary>
        public FrameSeat a() => GetDealerSeat();

        public FrameSeat GetSeat(int seatNmb) => Participants.FirstOrDefault(seat => seat.SeatNumber == seatNmb);

        public FrameSeat a(int seatNmb) => GetSeat(seatNmb);

        /// <summary>
        /// The only seat still in the hand when every other seat is out of it; null otherwise.
        /// </summary>
        public FrameSeat FindWinner()
        {
            var inPlay = Participants.Where(seat => seat != null && seat.LooksInPlay()).ToList();
            return inPlay.Count == 1 ? inPlay[0] : null;
        }

        public FrameSeat FindByPlayerId(PlayerId playerId) => Participants.FirstOrDefault(seat => seat.Player != null && seat.Player.ToPlayerId().Matches(playerId));

        /// <summary>
        /// Brings an existing hand state up to the frame: the dealer's seat becomes the button, and
        /// pockets read at a seat go to its player when he has none yet.
        /// </summary>
        public void A(HandState handState)
        {
            FrameSeat dealer = GetDealerSeat();
            if (dealer?.SeatNumber != null)
            {
                handState.Info.A(dealer.SeatNumber.Value);
            }
            foreach (FrameSeat seat in Participants.Where(seat => seat.SeatNumber.HasValue && !string.IsNullOrWhiteSpace(seat.PocketsAsString)))
            {
                HandPlayer player = handState.HandMemory.a(seat.SeatNumber.Value);
                if (player != null && !player.HasPocketCards())
                {
                    player.Hand = seat.PocketsAsString.Trim();
                }
            }
        }

        public InspectorViewerContext A(InspectorViewerContext context)
        {
            foreach (FrameSeat seat in Participants)
            {
                context.AppendLine(seat?.ToString() ?? "NULL");
            }
            return context;
        }
    }
}
