/*
 * Progress bar subtype with no added members of its own.
 */
using System.Windows.Controls;

namespace MaterialBrataRo.Controls
{
	public class MaterialProgressRing : ProgressBar
    {
    }
}
