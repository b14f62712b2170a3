/*
 * Generic callback pair: one receives a custom T value, the other a Template of T.
 */
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public interface ITemplatedEntityDialogObserver<T>
    {
        void OnApplyCustomEntityExecute(T customValue);
        void OnApplyTemplateExecute(Template<T> template);
    }
}
