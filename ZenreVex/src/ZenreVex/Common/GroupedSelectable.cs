/*
 * Declares an attached bool, IsAllItemsInGroupSelected, that defaults to false and has no change
 * callback, so it only stores a flag for bindings and styles to read.
 */
using System.Windows;

namespace ZenreVex.Common;

public class GroupedSelectable
{
    public static readonly DependencyProperty IsAllItemsInGroupSelectedProperty = DependencyProperty.RegisterAttached(
        "IsAllItemsInGroupSelected", typeof(bool), typeof(GroupedSelectable), new PropertyMetadata( false ) );
    public static bool GetIsAllItemsInGroupSelected( DependencyObject obj ) => (bool)obj.GetValue( IsAllItemsInGroupSelectedProperty );
    public static void SetIsAllItemsInGroupSelected( DependencyObject obj, bool value ) => obj.SetValue( IsAllItemsInGroupSelectedProperty, value );
}
