/*
 * Holds grid column sizing as plain fields; ToColumnDefinition builds a new WPF ColumnDefinition,
 * pairing Width with GridUnitType.
 */
using System.Windows;

namespace ZenreVex.DataView
{
public class ColumnDefinitionLogical
{
    public double Width;
    public double MinWidth;
    public GridUnitType GridUnitType;

    public System.Windows.Controls.ColumnDefinition ToColumnDefinition()
    {
        return new()
        {
            Width = new GridLength(Width, GridUnitType),
            MinWidth = MinWidth
        };
    }
}
}
