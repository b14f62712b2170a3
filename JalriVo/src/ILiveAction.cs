/*
 * Makes every live action cloneable, with a variant that adds a Verify step.
 */
namespace JalriVo
{
    public interface ILiveAction
    {
        ILiveAction Clone();
    }

    public interface IVerifiableLiveAction : ILiveAction
    {
        void Verify();
    }
}
