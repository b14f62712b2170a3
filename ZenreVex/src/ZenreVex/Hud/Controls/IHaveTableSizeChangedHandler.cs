/*
 * Callback that receives the scaled HUD area after the table size has changed.
 */
using HandModels;

namespace ZenreVex.Hud.Controls
{
    public interface IHaveTableSizeChangedHandler
    {
        void OnTableSizeChanged(ScaledArea hudArea);
    }
}
