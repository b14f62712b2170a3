namespace ZenreVex.Common
{
    /// <summary>
    /// A selection gesture passed to an ISelectionScope: the pressed item and the modifier keys and button. A scope that
    /// acts on it sets Handled, so outer scopes do not get it.
    /// </summary>
    public class SelectionInitiatedArgs
    {
        public ISelectable Source { get; }
        public bool IsControlPressed { get; }
        public bool IsShiftPressed { get; }
        public bool IsRightButtonPressed { get; }
        public bool Handled { get; set; }

        public SelectionInitiatedArgs(ISelectable source, bool isControlPressed, bool isShiftPressed, bool isRightButtonPressed)
        {
            Source = source;
            IsControlPressed = isControlPressed;
            IsShiftPressed = isShiftPressed;
            IsRightButtonPressed = isRightButtonPressed;
        }
    }
}
