/*
 * Attached behavior that keeps a TextBox's text and an attached double Value in step in both
 * directions, using invariant-culture formatting and infinity symbols.
 */
using Common;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common;

public class DoubleTextBoxBehavior
{
    public static readonly DependencyProperty EnableProperty =
        DependencyProperty.RegisterAttached( "Enable", typeof(bool), typeof(DoubleTextBoxBehavior), new PropertyMetadata( false, Enable ));

    public static bool GetEnable( DependencyObject obj ) => (bool)obj.GetValue( EnableProperty );
    public static void SetEnable( DependencyObject obj, bool value ) => obj.SetValue( EnableProperty, value );

    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.RegisterAttached( "Value", typeof(double), typeof(DoubleTextBoxBehavior), new PropertyMetadata( (double)0, ValueChanged ));

    public static double GetValue( DependencyObject obj ) => (double)obj.GetValue( ValueProperty );
    public static void SetValue( DependencyObject obj, double value ) => obj.SetValue( ValueProperty, value );

    /// <summary>
    /// Static flag shared by every TextBox; it is set while the text handler writes Value, so
    /// ValueChanged does not overwrite the text the user is typing.
    /// </summary>
    private static bool inChange = false;

    private static void Enable( DependencyObject d, DependencyPropertyChangedEventArgs e )
    {
        // Only a change to true does anything: the text is seeded from Value and a TextChanged
        // handler is attached.
        if ( (bool)e.NewValue )
        {
            var textBox = (TextBox)d;
            textBox.Text = GetValue( textBox ).ToString( CultureInfo.InvariantCulture );
            textBox.TextChanged += ( _, _ ) =>
            {
                var newValue = DoubleToStringInfinityConverter.TryParse( textBox.Text );
                // Value is updated only when the text parses, does not end in a separator as in
                // "3." or "3,", and differs from the current Value by more than IsAlmostEqual
                // allows.
                if ( newValue != null && !textBox.Text.Trim().EndsWith( "." ) && !textBox.Text.Trim().EndsWith( "," ) && !newValue.IsAlmostEqual( GetValue( textBox ) ) )
                {
                    inChange = true;
                    SetValue( textBox, newValue.Value );
                    inChange = false;
                }
            };
        }
    }

    private static void ValueChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
    {
        if ( !inChange )
        {
            var textBox = (TextBox)d;
            var value = (double)e.NewValue;
            // Infinities and values almost equal to double.MaxValue or double.MinValue show as ∞
            // or -∞; any other value, such as 2.5, shows as "2.5".
            textBox.Text = double.IsPositiveInfinity( value ) || value.IsAlmostEqual( double.MaxValue )
                ? "∞"
                : double.IsNegativeInfinity( value ) || value.IsAlmostEqual( double.MinValue )
                    ? "-∞"
                    : value.ToString( CultureInfo.InvariantCulture );
        }
    }
}
