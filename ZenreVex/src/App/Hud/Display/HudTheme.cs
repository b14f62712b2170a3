using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common;
using Common.WinApiHelper;
using ZenreVex.Common;

namespace App.Hud.Display
{
    /// <summary>
    /// One table's HUD as its elements see it while the table is open: the table's client area in
    /// device-independent units, the HUD area laid over it, and which players show their stats.
    /// </summary>
    public class HudTheme
    {
        private readonly IntPtr tableHwnd;
        private readonly PlayerHud hudData;

        public HudTheme(IntPtr tableHwnd, PlayerHud hudData)
        {
            this.tableHwnd = tableHwnd;
            this.hudData = hudData;
        }

        /// <summary>
        /// Null when the table window can't be read (closed or minimised).
        /// </summary>
        public Rect? GetCurrentRectScaled() => SafeNativeMethods.GetClientArea(tableHwnd)?.InDpiPixels();

        public Rect? C() => GetCurrentRectScaled();

        /// <summary>
        /// The HUD area inside the table's margins: its size scales the moves of the HUD's
        /// elements.
        /// </summary>
        public Rect? ScaledContentSize() => GetCurrentRectScaled() is Rect area ? HudGeometry.GetHudArea(area).InnerArea() : (Rect?)null;

        public Rect? ParentSizeForElement() => ScaledContentSize();

        /// <summary>
        /// The stat items reach FarPopupVisible through this chain; every link is the theme.
        /// </summary>
        public HudTheme WindowSequence() => this;
        public HudTheme TableRenderer => this;
        public HudTheme WindowModeController => this;
        public HudTheme Base => this;
        public HudTheme State => this;

        /// <summary>
        /// A player's main popup is open.
        /// </summary>
        public bool FarPopupVisible => Application.Current?.Windows.OfType<Window>().Any(w => w.IsVisible && PopupHelper.GetIsMainPopup(w)) == true;

        /// <summary>
        /// Shows or hides the player's stats on this table from now on.
        /// </summary>
        public void SetValueBindingObjectVisibility(string nickname, bool visible)
        {
            var names = hudData.VisiblePlayerNames ??= new List<string>();
            if (visible)
            {
                if (!names.Contains(nickname))
                    names.Add(nickname);
            }
            else
                names.Remove(nickname);
        }
    }
}
