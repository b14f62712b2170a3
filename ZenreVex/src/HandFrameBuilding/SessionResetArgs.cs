namespace HandFrameBuilding
{
    /// <summary>
    /// The table's screening session was started anew.
    /// </summary>
    public class SessionResetArgs
    {
    }
}
