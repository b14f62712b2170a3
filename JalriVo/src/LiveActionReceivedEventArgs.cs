/*
 * Passes one live action to event subscribers through a public field.
 */
using JalriVo.LiveActions;

namespace JalriVo
{
    public class LiveActionReceivedEventArgs
    {
        public ILiveAction LiveAction;
    }
}
