using System.Collections.Generic;
using System.Linq;

namespace ActionFiltering
{
    /// <summary>
    /// The players' actions of a live hand as its memory holds them: each player's last action and
    /// chips in on the current street, in acting order.
    /// </summary>
    public class ActionSequence
    {
        private readonly HandMemory _memory;

        public ActionSequence(HandMemory memory)
        {
            _memory = memory ?? new HandMemory();
        }

        /// <summary>
        /// Every player the memory holds, in acting order, those yet to act on its street included.
        /// </summary>
        public IEnumerable<HandPlayer> GetAll() => _memory.GetPlayers();

        /// <summary>
        /// The players who have acted on the current street and need not act again: none who has
        /// more chips to match since a bet or raise.
        /// </summary>
        public IEnumerable<HandPlayer> GetCurrent() => _memory.GetPlayers().Where(p => p.HasActed);

        /// <summary>
        /// The street from the given player on: he and the players after him in acting order, acted
        /// or not, so chips a later player shows in a frame tell that the action passed him.
        /// </summary>
        public IEnumerable<HandPlayer> GetStreet(PlayerInfo player) => _memory.GetPlayers().SkipWhile(p => !p.LiveSeat.A(player));

        /// <summary>
        /// The other players' actions on the current street.
        /// </summary>
        public IEnumerable<HandPlayer> GetOpponentsActions(PlayerInfo player) => GetCurrent().Where(p => !p.LiveSeat.A(player));
    }
}
