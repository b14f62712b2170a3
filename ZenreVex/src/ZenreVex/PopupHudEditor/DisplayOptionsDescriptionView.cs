using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// The description of a cell's display conditions, shown as the tooltip of its marker.
    /// </summary>
    public class DisplayOptionsDescriptionView : ContentControl
    {
        public DisplayOptionsDescriptionView(DisplayOptionsViewModel displayOptions)
        {
            Content = displayOptions.GetModel().GetDescriptionView();
        }
    }
}
