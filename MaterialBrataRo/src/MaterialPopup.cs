using System.Windows.Controls.Primitives;

namespace MaterialBrataRo
{
    /// <summary>
    /// Popup with a transparent, fading host that closes when the user clicks outside it.
    /// </summary>
    public class MaterialPopup : Popup
    {
        public MaterialPopup()
        {
            AllowsTransparency = true;
            PopupAnimation = PopupAnimation.Fade;
            StaysOpen = false;
        }
    }
}
