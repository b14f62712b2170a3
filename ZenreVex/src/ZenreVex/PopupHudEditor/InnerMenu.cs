/*
 * A MenuBase subclass with no members of its own; its constructor only calls the base constructor.
 */
using System.Windows.Controls.Primitives;

namespace ZenreVex.PopupHudEditor
{
    public class InnerMenu : MenuBase
    {
        public InnerMenu() : base()
        {
        }
    }
}
