/*
 * Opens a replayer window bound to a new ReplayerViewModel, optionally placed at a start point.
 * Auto-play and the HUD are started from Loaded handlers attached before Show, so they run once
 * the window has loaded. The HUD reads the window's native handle through WindowInteropHelper at
 * that point. The shown window is returned to the caller.
 */
using System.Windows;
using System.Windows.Interop;
using App.Hud.Display;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model;
using Size = System.Drawing.Size;

namespace ZenreVex.Replayer
{
    public class ReplayerService
    {
        public static ReplayerWindow ShowReplayer(ReplayerViewProps props, Point? startPoint = null)
        {
            ReplayerViewModel replayerViewModel = null;
            var replayer = new ReplayerWindow(true)
            {
                DataContext = (replayerViewModel = new ReplayerViewModel(props))
            };
            if (startPoint != null)
            {
                replayer.Left = startPoint.Value.X;
                replayer.Top = startPoint.Value.Y;
            }
            if (props.Options.AutoPlay)
            {
                replayer.Loaded += (sender, args) =>
                {
                    replayer.DataContext.Cast<ReplayerViewModel>().Navigation.OnPlay();
                };
            }
            if (props.Options.ShowHud)
            {
                replayer.Loaded += (sender, args) =>
                {
                    // The controller is stored on the window and then given the current hand and
                    // the player in focus.
                    replayer.HudController = new HudController(new WindowInteropHelper(replayer).Handle, replayerViewModel, props.Options.HudProfile)
                    {
                        IsEditorsPreview = props.Context.IsEditorsPreview
                    };
                    replayer.HudController.SetHand(props.CurrentHand.Hand, props.CurrentHand.PlayerInFocus);
                };
            }
            replayer.Show();
            return replayer;
        }
    }
}
