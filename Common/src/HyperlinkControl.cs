/*
 * A Hyperlink that passes its NavigateUri text to Process.Start when clicked; with no URI set, a
 * click does nothing.
 */
using System.Diagnostics;
using System.Windows.Documents;


namespace Common
{
    public class HyperlinkControl : Hyperlink
    { 
        protected override void OnClick()
        {
            var uri = GetValue(Hyperlink.NavigateUriProperty)?.ToString();
            if (uri != null)
            {
                Process.Start(uri);
            }
        }
    }
}
