/*
 * Attached properties that extend a WPF DataGrid in three separate ways. BindableColumns mirrors
 * an ObservableCollection of columns into grid.Columns, and it keeps the CollectionChanged handler
 * in a private attached property so it can be detached when the collection is replaced.
 * AllowCustomSort and a per-column CustomSorter take over the Sorting event and hand an
 * ICustomSorter to a ListCollectionView as its CustomSort. SortingColumnId marks one column,
 * matched by its ColumnId, as sorted descending. That sort is applied again when ItemsSource
 * changes, which is watched through a property descriptor whose subscription is tracked by
 * SubscribedOnItemsChanged and switched off and on by Unloaded and Loaded.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ZenreVex.Common;

/// <summary>
/// Predefined DataGrid extensions
/// </summary>
public class DataGridHelper
{
    /// <summary>
    /// BindableColumns Dependency Property
    /// </summary>
    public static readonly DependencyProperty BindableColumnsProperty =
        DependencyProperty.RegisterAttached( "BindableColumns", typeof( ObservableCollection<DataGridColumn> ), typeof( DataGridHelper ),
            new UIPropertyMetadata( new ObservableCollection<DataGridColumn>(), OnBindableColumnsChanged ) );

    /// <summary>
    /// Sets the BindableColumns property. This dependency property 
    /// indicates add data grid columns.
    /// </summary>
    public static void SetBindableColumns( DependencyObject element, ObservableCollection<DataGridColumn> value ) { element.SetValue( BindableColumnsProperty, value ); }

    /// <summary>
    /// Gets the BindableColumns property. This dependency property 
    /// indicates add data grid columns.
    /// </summary>
    public static ObservableCollection<DataGridColumn> GetBindableColumns( DependencyObject element ) => (ObservableCollection<DataGridColumn>)element.GetValue( BindableColumnsProperty );

    /// <summary>
    /// Handles changes to the BindableColumns property.
    /// </summary>
    private static void OnBindableColumnsChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
    {
        var grid = d as DataGrid;
        var collection = e.NewValue as ObservableCollection<DataGridColumn>;
        // The old handler is looked up on the grid rather than on the collection because the
        // lambda captures this grid; detaching it stops the previous collection from editing the
        // grid's columns.
        if ( e.OldValue is ObservableCollection<DataGridColumn> oldCollection && grid.GetValue( BindableColumnsHandlerProperty ) is NotifyCollectionChangedEventHandler oldHandler )
            oldCollection.CollectionChanged -= oldHandler;
        // Columns are rebuilt from scratch: the grid is emptied before the new collection is
        // copied in, so a null new value leaves the grid with no columns and no subscription.
        grid.Columns.Clear();

        if ( collection == null )
            return;

        foreach ( var column in collection )
            grid.Columns.Add( column );

        // The handler repeats each collection change on grid.Columns so both keep the same order;
        // Remove drops the listed columns by reference and Move reuses the event's old and new
        // indexes.
        NotifyCollectionChangedEventHandler handler = ( sender, args ) =>
        {
            var observableCollection = args;
            if ( observableCollection.Action == NotifyCollectionChangedAction.Reset )
            {
                // On Reset the grid is emptied, and columns are added back only if the event
                // carries NewItems.
                grid.Columns.Clear();
                if ( observableCollection.NewItems != null )
                    foreach ( DataGridColumn column in observableCollection.NewItems )
                        grid.Columns.Add( column );
            }
            else if ( observableCollection.Action == NotifyCollectionChangedAction.Add )
            {
                foreach ( DataGridColumn column in observableCollection.NewItems )
                    grid.Columns.Add( column );
            }
            else if ( observableCollection.Action == NotifyCollectionChangedAction.Move )
            {
                grid.Columns.Move( observableCollection.OldStartingIndex, observableCollection.NewStartingIndex );
            }
            else if ( observableCollection.Action == NotifyCollectionChangedAction.Remove )
            {
                foreach ( DataGridColumn column in observableCollection.OldItems )
                    grid.Columns.Remove( column );
            }
            else if ( observableCollection.Action == NotifyCollectionChangedAction.Replace )
            {
                // Replace puts only the first new item into the slot at NewStartingIndex.
                grid.Columns[ observableCollection.NewStartingIndex ] = observableCollection.NewItems[ 0 ] as DataGridColumn;
            }
        };
        collection.CollectionChanged += handler;
        // Stored on the grid so the next change of BindableColumns can find and unsubscribe this
        // exact delegate.
        grid.SetValue( BindableColumnsHandlerProperty, handler );
    }

    /// <summary>
    /// Private attached slot that holds the per-grid CollectionChanged delegate created in
    /// OnBindableColumnsChanged.
    /// </summary>
    private static readonly DependencyProperty BindableColumnsHandlerProperty =
        DependencyProperty.RegisterAttached( "BindableColumnsHandler", typeof( NotifyCollectionChangedEventHandler ), typeof( DataGridHelper ) );

    /// <summary>
    /// CustomSorterProperty Dependency Property
    /// </summary>
    public static readonly DependencyProperty CustomSorterProperty =
        DependencyProperty.RegisterAttached( "CustomSorter", typeof( ICustomSorter ), typeof( DataGridHelper ) );

    /// <summary>
    /// Gets the CustomSorter property. This dependency property 
    /// specifies a custom sorter for a Column.
    /// </summary>
    public static ICustomSorter GetCustomSorter( DataGridColumn gridColumn ) => (ICustomSorter)gridColumn.GetValue( CustomSorterProperty );

    /// <summary>
    /// Sets the CustomSorter property. This dependency property 
    /// specifies a custom sorter for a Column.
    /// </summary>
    public static void SetCustomSorter( DataGridColumn gridColumn, ICustomSorter value ) { gridColumn.SetValue( CustomSorterProperty, value ); }

    /// <summary>
    /// AllowCustomSortProperty Dependency Property
    /// </summary>
    public static readonly DependencyProperty AllowCustomSortProperty =
        DependencyProperty.RegisterAttached( "AllowCustomSort", typeof( bool ), typeof( DataGridHelper ),
            new UIPropertyMetadata( false, OnAllowCustomSortChanged ) );

    /// <summary>
    /// Gets the AllowCustomSort property. This dependency property 
    /// indicates whether the DataGrid allows custom sorting or not.
    /// </summary>
    public static bool GetAllowCustomSort( DataGrid grid ) => (bool)grid.GetValue( AllowCustomSortProperty );

    /// <summary>
    /// Sets the AllowCustomSort property. This dependency property 
    /// indicates whether the DataGrid allows custom sorting or not.
    /// </summary>
    public static void SetAllowCustomSort( DataGrid grid, bool value ) { grid.SetValue( AllowCustomSortProperty, value ); }

    /// <summary>
    /// Handles changes to the AllowCustomSort property.
    /// </summary>
    private static void OnAllowCustomSortChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
    {
        var grid = d as DataGrid;
        if ( grid == null )
            return;

        var oldValue = (bool)e.OldValue;
        var newValue = (bool)e.NewValue;

        // The handler is subscribed only on a change from false to true; any other change,
        // including true to false, removes it, and removing a handler that was never added does
        // nothing.
        if ( newValue && !oldValue )
            grid.Sorting += OnCustomSorting;
        else
            grid.Sorting -= OnCustomSorting;
    }

    /// <summary>
    /// Event hander for the Sorting event of the DataGrid
    /// </summary>
    private static void OnCustomSorting( object sender, DataGridSortingEventArgs e )
    {
        var grid = sender as DataGrid;
        // The flag is read again here, so a grid whose AllowCustomSort is false ignores the event
        // even if a handler is still attached.
        if ( grid == null || !GetAllowCustomSort( grid ) )
            return;

        // The view check runs before the column's sorter is looked up, so with custom sorting on,
        // clicking any column throws unless ItemsSource is a ListCollectionView.
        var view = grid.ItemsSource as ListCollectionView;
        if ( view == null )
            throw new Exception( "The DataGrid's ItemsSource property must be of type, ListCollectionView" );

        var customSort = GetCustomSorter( e.Column );
        // A column without a CustomSorter falls through to the DataGrid's default sorting because
        // Handled stays false.
        if ( customSort == null )
            return;

        // Marking the event handled stops the DataGrid from applying its own SortDescriptions for
        // this click.
        e.Handled = true;

        // The direction flips from the column's current arrow: null or Descending gives Ascending,
        // and Ascending gives Descending. The sorter gets the same direction so its comparisons
        // match the arrow.
        var sortDirection = customSort.SortDirection = e.Column.SortDirection != ListSortDirection.Ascending
            ? ListSortDirection.Ascending
            : ListSortDirection.Descending;

        e.Column.SortDirection = sortDirection;
        // Assigning CustomSort makes the view sort its items again with the sorter.
        view.CustomSort = customSort;
    }

    public static string GetColumnId( DependencyObject obj ) => (string)obj.GetValue( ColumnIdProperty );
    public static void SetColumnId( DependencyObject obj, string value ) => obj.SetValue( ColumnIdProperty, value );
    /// <summary>
    /// ColumnId tags a column with a string that SortingColumnId is compared against.
    /// </summary>
    public static readonly DependencyProperty ColumnIdProperty = DependencyProperty.RegisterAttached( "ColumnId", typeof( string ), typeof( DataGridHelper ), new PropertyMetadata( null ) );

    public static string GetSortingColumnId( DependencyObject obj ) => (string)obj.GetValue( SortingColumnIdProperty );
    public static void SetSortingColumnId( DependencyObject obj, string value ) => obj.SetValue( SortingColumnIdProperty, value );
    /// <summary>
    /// Setting SortingColumnId on a DataGrid picks the column shown as sorted descending, and its
    /// callback also wires the grid's Loaded and Unloaded events.
    /// </summary>
    public static readonly DependencyProperty SortingColumnIdProperty = DependencyProperty.RegisterAttached( "SortingColumnId", typeof( string ), typeof( DataGridHelper ),
        new FrameworkPropertyMetadata( null, OnSortByColumnIdChanged ) );

    private static void OnSortByColumnIdChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
    {
        // The direct cast means this property works only on DataGrid instances; on any other
        // element it throws InvalidCastException.
        var dataGrid = (DataGrid)d;

        // The flag keeps the ItemsSource value-changed handler from being added twice to the same
        // grid.
        if ( !GetSubscribedOnItemsChanged( dataGrid ) )
        {
            var description = DependencyPropertyDescriptor.FromProperty( ItemsControl.ItemsSourceProperty, typeof( DataGrid ) );
            description?.AddValueChanged( dataGrid, DataGridSourceUpdated );
            SetSubscribedOnItemsChanged( dataGrid, true );
        }
        // Removing each handler before adding it keeps exactly one Loaded and one Unloaded
        // handler, however often the sorting column changes.
        dataGrid.Loaded -= OnSortingGridLoaded;
        dataGrid.Loaded += OnSortingGridLoaded;
        dataGrid.Unloaded -= OnSortingGridUnloaded;
        dataGrid.Unloaded += OnSortingGridUnloaded;

        if ( e.OldValue != e.NewValue )
            SortingColumnUpdated( dataGrid, (string)e.NewValue );
    }

    /// <summary>
    /// Subscribes to ItemsSource changes again when an unloaded grid comes back, using the same
    /// flag as the change callback.
    /// </summary>
    private static void OnSortingGridLoaded( object sender, RoutedEventArgs e )
    {
        var dataGrid = (DataGrid)sender;
        if ( GetSubscribedOnItemsChanged( dataGrid ) )
            return;
        var description = DependencyPropertyDescriptor.FromProperty( ItemsControl.ItemsSourceProperty, typeof( DataGrid ) );
        description?.AddValueChanged( dataGrid, DataGridSourceUpdated );
        SetSubscribedOnItemsChanged( dataGrid, true );
    }

    /// <summary>
    /// Drops the ItemsSource subscription while the grid is unloaded and clears the flag so Loaded
    /// can restore it.
    /// </summary>
    private static void OnSortingGridUnloaded( object sender, RoutedEventArgs e )
    {
        var dataGrid = (DataGrid)sender;
        if ( !GetSubscribedOnItemsChanged( dataGrid ) )
            return;
        var description = DependencyPropertyDescriptor.FromProperty( ItemsControl.ItemsSourceProperty, typeof( DataGrid ) );
        description?.RemoveValueChanged( dataGrid, DataGridSourceUpdated );
        SetSubscribedOnItemsChanged( dataGrid, false );
    }

    /// <summary>
    /// When ItemsSource is replaced, the sort for the current SortingColumnId is applied again to
    /// the grid's items; a null id skips this.
    /// </summary>
    private static void DataGridSourceUpdated( object sender, EventArgs e )
    {
        var dataGrid = (DataGrid)sender;

        if ( GetSortingColumnId( dataGrid ) != null )
            SortingColumnUpdated( dataGrid, GetSortingColumnId( dataGrid ) );
    }

    /// <summary>
    /// Clears all existing sort descriptions, then walks every column. The column whose ColumnId
    /// equals columnId gets a descending arrow and, when ToSortInUIThread is true, a descending
    /// SortDescription on its SortMemberPath; every other column loses its arrow. For columnId
    /// "price" with columns tagged "name" and "price", only "price" is sorted and shows the arrow.
    /// Because string equality treats two nulls as equal, a null columnId matches each column that
    /// has no ColumnId.
    /// </summary>
    private static void SortingColumnUpdated( DataGrid dataGrid, string columnId )
    {
        dataGrid.Items.SortDescriptions.Clear();

        foreach ( DataGridColumn column in dataGrid.Columns )
            if ( GetColumnId( column ) == columnId )
            {
                if ( GetToSortInUIThread( dataGrid ) )
                    dataGrid.Items.SortDescriptions.Add( new SortDescription( column.SortMemberPath, ListSortDirection.Descending ) );
                column.SortDirection = ListSortDirection.Descending;
            }
            else
                column.SortDirection = null;
    }

    /// <summary>
    /// Per-grid flag that records whether DataGridSourceUpdated is currently attached to
    /// ItemsSource changes.
    /// </summary>
    public static readonly DependencyProperty SubscribedOnItemsChangedProperty =
        DependencyProperty.RegisterAttached( "SubscribedOnItemsChanged", typeof(bool), typeof(DataGridHelper), new PropertyMetadata( false ) );
    public static bool GetSubscribedOnItemsChanged( DependencyObject obj ) => (bool)obj.GetValue( SubscribedOnItemsChangedProperty );
    public static void SetSubscribedOnItemsChanged( DependencyObject obj, bool value ) => obj.SetValue( SubscribedOnItemsChangedProperty, value );

    /// <summary>
    /// Defaults to true; when it is false, SortingColumnUpdated only sets the column arrow and adds
    /// no SortDescription.
    /// </summary>
    public static readonly DependencyProperty ToSortInUIThreadProperty = DependencyProperty.RegisterAttached( "ToSortInUIThread", typeof(bool), typeof(DataGridHelper), new PropertyMetadata( true ) );
    public static bool GetToSortInUIThread( DependencyObject obj ) => (bool)obj.GetValue( ToSortInUIThreadProperty );
    public static void SetToSortInUIThread( DependencyObject obj, bool value ) => obj.SetValue( ToSortInUIThreadProperty, value );
}
