using System;
using HandModels;
using ZenreVex.Hud;
using ZenreVex.Model;
using ZenreVex.Replayer;

namespace App.Hud.Display
{
    /// <summary>
    /// The HUD shown over a replayer window: the stats of the replayed hand's players, laid over
    /// the window by the table HUD of its handle, and moved on to each hand the replayer turns
    /// to. The given HUD profile (the one edited, in the editor's preview) is shown instead of the
    /// game type's default.
    /// </summary>
    public sealed class HudController : IDisposable
    {
        private readonly IntPtr _windowHandle;
        private readonly ReplayerViewModel _replayer;
        private readonly HudProfile _hudProfile;
        private TableHudManager _tableHud;

        /// <summary>
        /// Set for the HUD editor's preview: the HUD then keeps to its first hand while the
        /// replayer moves through the hand list.
        /// </summary>
        public bool IsEditorsPreview { get; set; }

        public HudController(IntPtr windowHandle, ReplayerViewModel replayer, HudProfile hudProfile)
        {
            _windowHandle = windowHandle;
            _replayer = replayer;
            _hudProfile = hudProfile;
            _replayer.CurrentHandChanged += OnCurrentHandChanged;
        }

        public void SetHand(HandRecord hand, string playerInFocus)
        {
            if (hand == null)
                return;
            // A table HUD serves one room; a hand of another room gets a new one.
            if (_tableHud == null || _tableHud.Room != hand.Room)
            {
                _tableHud?.Dispose();
                _tableHud = new TableHudManager(_windowHandle, hand.Room);
                if (_hudProfile != null)
                    _tableHud.OnProfileSwitched(null, _hudProfile.Id);
            }
            _tableHud.ProcessAutoImportedHand(hand);
        }

        private void OnCurrentHandChanged(ReplayerHandViewModel handViewModel)
        {
            if (!IsEditorsPreview && handViewModel != null)
                SetHand(handViewModel.Hand, handViewModel.NicknameOnPrefferedSeat);
        }

        public void Dispose()
        {
            _replayer.CurrentHandChanged -= OnCurrentHandChanged;
            _tableHud?.Dispose();
            _tableHud = null;
        }
    }
}
