using System;

namespace HandFrameBuilding
{
    /// <summary>
    /// A logged screen capture of a table (a raw screen or a memory dump), stamped with the time
    /// it was received.
    /// </summary>
    public interface IScreenLogObject
    {
        DateTime TimeReceived { get; set; }
    }
}
