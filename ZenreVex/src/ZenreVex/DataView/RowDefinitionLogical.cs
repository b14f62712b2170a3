/*
 * Holds grid row sizing as plain fields; ToRowDefinition builds a new WPF RowDefinition, pairing
 * Height with GridUnitType.
 */
using System.Windows;

namespace ZenreVex.DataView
{
public class RowDefinitionLogical
{
    public double Height;
    public GridUnitType GridUnitType;
    public double MinHeight;

    public System.Windows.Controls.RowDefinition ToRowDefinition()
    {
        return new()
        {
            Height = new GridLength(Height, GridUnitType),
            MinHeight = MinHeight
        };
    }
}
}
