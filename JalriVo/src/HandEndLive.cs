/*
 * Marks the end of a hand; it carries no data, so Clone just returns a new instance.
 */
namespace JalriVo
{
    public class HandEndLive : ILiveAction
    {
        public ILiveAction Clone()
        {
            return new HandEndLive();
        }
    }
}
