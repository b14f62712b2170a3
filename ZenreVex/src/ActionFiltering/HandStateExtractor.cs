namespace ActionFiltering
{
    /// <summary>
    /// Takes the table state a live hand starts from out of its first ready frame.
    /// </summary>
    public static class HandStateExtractor
    {
        /// <summary>
        /// A copy of the frame's state, so later changes of the frame leave it as it was.
        /// </summary>
        public static FrameState Extract(HandFrame handFrame)
        {
            return handFrame.State.Copy();
        }
    }
}
