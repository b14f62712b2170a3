/*
 * Holds a display options view model built from a fresh DisplayOptions, plus a flag for hiding it.
 * Only the DisplayOptions setter raises a change notification.
 */
using Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class DefaultDisplayOptionsProvider : ObservableObject
    {
        /// <summary>
        /// Starts non-null, so bindings have options before any are assigned.
        /// </summary>
        private DisplayOptionsViewModel _displayOptions = new DisplayOptionsViewModel(new DisplayOptions());

        public DisplayOptionsViewModel DisplayOptions
        {
            get { return _displayOptions; }
            set
            {
                _displayOptions = value;
                RaisePropertyChanged("DisplayOptions");
            }
        }

        private bool _isDisplayOptionsHidden;

        public bool IsDisplayOptionsHidden
        {
            get { return _isDisplayOptionsHidden; }
            set
            {
                _isDisplayOptionsHidden = value;
            }
        }
    }
}
