/*
 * Turns live data state changes into live actions, checks them through Verify, and returns the
 * list of processed messages.
 */
using System.Collections.Generic;

namespace JalriVo.LiveActions
{
    public interface IHandLiveActionConveter<T> where T: ILiveData
    {
        IEnumerable<ILiveAction> HandleStateChange(T stateChange);
        void Verify(T stateChage);
        List<T> GetProcessedMessages();
    }
}
