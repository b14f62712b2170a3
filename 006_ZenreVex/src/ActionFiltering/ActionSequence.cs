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
        /// The players with an action in the memory (those who acted on its street); players who
        /// have not acted keep what the frame shows.
        /// </summary>
        public IEnumerable<HandPlayer> GetAll() => GetCurrent();

        /// <summary>
        /// The players who have acted on the current street.
        /// </summary>
        public IEnumerable<HandPlayer> GetCurrent() => _memory.GetPlayers().Where(p => p.HasActed);

        /// <summary>
        /// The street's actions up to the given player: those who acted before him, nearest first,
        /// and his own.
        /// </summary>
        public IEnumerable<HandPlayer> GetStreet(PlayerInfo player) => _memory.b(player).Where(p => p.HasActed || p.Info.A(player));

        /// <summary>
        /// The other players' actions on the current street.
        /// </summary>
        public IEnumerable<HandPlayer> GetOpponentsActions(PlayerInfo player) => GetCurrent().Where(p => !p.Info.A(player));
    }
}
