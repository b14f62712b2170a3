namespace HandFrameBuilding
{
    /// <summary>
    /// A change read from one frame, as kept by an event log entry.
    /// </summary>
    public class FrameAction
    {
    }
}
