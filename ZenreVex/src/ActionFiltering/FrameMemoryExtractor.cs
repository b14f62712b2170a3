using System.Collections.Generic;
using System.Linq;
using JalriVo;

namespace ActionFiltering
{
    /// <summary>
    /// Keeps the frames of a hand seen so far, each with the action extracted while it was current.
    /// </summary>
    public class FrameMemoryExtractor
    {
        public class FrameMemory
        {
            public HandFrame Frame;
            public ILiveAction ExtractedAction;
        }

        public readonly List<FrameMemory> Frames = new List<FrameMemory>();

        public void Obtain(HandFrame handFrame)
        {
            Frames.Add(new FrameMemory { Frame = handFrame });
        }

        public FrameMemory CurrentMemory() => Frames.LastOrDefault();
    }
}
