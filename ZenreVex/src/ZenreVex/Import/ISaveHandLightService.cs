/*
 * Adds parsed light hands to a cache and then flushes it.
 */
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
    public interface ISaveHandLightService
    {
        void AddHandToCache(HandLightParseResult hand);
        void FlushCache();
    }
}
