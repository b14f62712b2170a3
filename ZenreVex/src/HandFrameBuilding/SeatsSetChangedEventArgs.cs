namespace HandFrameBuilding
{
    /// <summary>
    /// The seats set took other players from a dump with the given game number.
    /// </summary>
    public class SeatsSetChangedEventArgs
    {
        public FrameDumpExtra FrameDump;

        public SeatsSet SeatsSet;

        public long GameNumber;
    }
}
