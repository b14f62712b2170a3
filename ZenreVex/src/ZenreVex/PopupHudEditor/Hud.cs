namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// The editor (HUD, popup or custom popup) opened last; the popup assignment dialog lists the
    /// popup profiles that hold its current tab.
    /// </summary>
    public static class Hud
    {
        public static EditorViewModel Active { get; set; }
    }
}
