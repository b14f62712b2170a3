/*
 * Attached behavior for click selection among elements that share a Group name. A plain left click
 * selects the element and clears the rest of its group, while a Control click toggles the element
 * alone. Selection shows through the IsSelected attached property and is tracked in a static map
 * from group name to selected elements.
 */
using Common;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ZenreVex.Common;

public class MultiSelectable
{
    public static readonly DependencyProperty EnabledProperty = DependencyProperty.RegisterAttached(
        "Enabled", typeof(bool), typeof( MultiSelectable ), new PropertyMetadata( false, EnabledChanged ) );
    public static bool GetEnabled( DependencyObject obj ) => (bool)obj.GetValue( EnabledProperty );
    public static void SetEnabled( DependencyObject obj, bool value ) => obj.SetValue( EnabledProperty, value );

    public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.RegisterAttached(
        "IsSelected", typeof(bool), typeof( MultiSelectable ), new PropertyMetadata( false ) );
    public static bool GetIsSelected( DependencyObject obj ) => (bool)obj.GetValue( IsSelectedProperty );
    public static void SetIsSelected( DependencyObject obj, bool value ) => obj.SetValue( IsSelectedProperty, value );

    public static readonly DependencyProperty GroupProperty = DependencyProperty.RegisterAttached(
        "Group", typeof(string), typeof( MultiSelectable ), new PropertyMetadata( string.Empty ) );
    public static string GetGroup( DependencyObject obj ) => (string)obj.GetValue( GroupProperty );
    public static void SetGroup( DependencyObject obj, string value ) => obj.SetValue( GroupProperty, value );

    /// <summary>
    /// Shared by all elements; elements with no Group set all belong to the empty-string group.
    /// </summary>
    private static readonly Dictionary<string, List<FrameworkElement>> selectedByGroup = new();

    private static void EnabledChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
    {
        var element = d as FrameworkElement;
        // Only turning Enabled on has an effect; the preview event lets selection run before the
        // element's own handling of the click.
        if ( (bool)e.NewValue )
            element.PreviewMouseLeftButtonDown += OnMouseEvent;
    }

    private static void OnMouseEvent( object sender, MouseButtonEventArgs e )
    {
        var element = sender as FrameworkElement;

        // Modifiers must equal Control exactly, so Ctrl+Shift+click counts as a plain click.
        if ( Keyboard.Modifiers == ModifierKeys.Control )
        {
            if ( GetIsSelected( element ) )
                DeselectOne( element );
            else
                SelectOne( element );
        }
        else
        {
            // Clearing the group first leaves this element as the only selected one in it.
            UnselectGroup( GetGroup( element ) );
            SelectOne( element );
        }
    }

    private static void SelectOne( FrameworkElement element )
    {
        SetIsSelected( element, true );
        selectedByGroup.AddOrAddToList( GetGroup( element ), element );
    }

    private static void DeselectOne( FrameworkElement element )
    {
        SetIsSelected( element, false );
        var group = GetGroup( element );
        var list = selectedByGroup.GetValue( group );
        if ( list?.Contains( element ) == true )
            list.Remove( element );
    }

    private static void UnselectGroup( string group )
    {
        var list = selectedByGroup.GetValue( group );
        if ( list != null )
        {
            // Each listed element is marked unselected before the list is emptied.
            list.ForEach( x => SetIsSelected( x, false ) );
            list.Clear();
        }
    }
}
