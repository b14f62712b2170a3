/*
 * LiveHandProcessor subclass that passes all five dependencies unchanged to the base and adds no
 * behaviour of its own, so it processes hands exactly as the base class does.
 */
using ActionFiltering;
using Common;
using JalriVo.HandHistoryConverter;
using JalriVo.LiveActions;

namespace HandHistoryExport
{
    public class DefaultLiveHandProcessor : LiveHandProcessor
    {
        public DefaultLiveHandProcessor(
            ILiveActionHhBuilder actionHhBuilder,
            ILiveActionHhConverter actionHhConverter,
            ILiveHandsSaver liveHandsSaver,
            ILiveActionPostProcessor liveActionPostProcessor,
            SessionAdvanced session)
            : base(actionHhBuilder, actionHhConverter, liveHandsSaver, liveActionPostProcessor, session)
        {
        }
    }
}
