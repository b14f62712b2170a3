/*
 * Two callbacks that each receive an Update and an optional ProgressContext, which is null when
 * the caller omits it.
 */
using UpToYou.Core;

namespace ZenreVex.Updater
{
    public interface ICheckStartupUpdatesObserver
    {
        void OnRequiredUpdate(Update update, ProgressContext progress = null);
        void OnAutoUpdate(Update update, ProgressContext progress = null);
    }
}
