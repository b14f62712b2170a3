namespace HandFrameBuilding
{
    /// <summary>
    /// The pockets a frame seat showed.
    /// </summary>
    public class SeatCards
    {
        /// <summary>
        /// The pockets lay face down; null when their facing was not read.
        /// </summary>
        public bool? IsFaceDown;

        /// <summary>
        /// The pockets were shown down: face up at another seat than the hero's; null when none
        /// were read.
        /// </summary>
        public bool? IsShowdown;
    }
}
