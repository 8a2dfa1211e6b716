/*
 * Extends the WPF DataGrid with a bubbling Sorted routed event that listeners on the grid or its
 * ancestors can handle whenever a column sort is requested.
 */
using System.Windows;
using System.Windows.Controls;

namespace Plugin.Control
{
    public class CustomDataGrid : DataGrid
    {
        public static readonly RoutedEvent SortedEvent = EventManager.RegisterRoutedEvent(
            "Sorted", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CustomDataGrid));

        public event RoutedEventHandler Sorted
        {
            add { AddHandler(SortedEvent, value); }
            remove { RemoveHandler(SortedEvent, value); }
        }

        void RaiseSortedEvent()
        {
            RoutedEventArgs args = new RoutedEventArgs(CustomDataGrid.SortedEvent);
            RaiseEvent(args);
        }

        protected override void OnSorting(DataGridSortingEventArgs eventArgs)
        {
            base.OnSorting(eventArgs);
            // The event is raised after the base call, which runs Sorting handlers and the default
            // sort, so listeners see the resulting order.
            this.RaiseSortedEvent();
        }
    }
}
