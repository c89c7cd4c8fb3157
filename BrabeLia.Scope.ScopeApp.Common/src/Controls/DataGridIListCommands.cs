/*
 * Four shared commands reorder the items of a DataGrid whose ItemsSource is an IList, and each
 * takes the grid as its command parameter. A single move swaps the selected item with its
 * neighbour and moves SelectedIndex with it. A multi move walks the selected items' list indices
 * in order and swaps each with its neighbour, unless the list end or a selected item that could
 * not move blocks it. Afterwards a plain list needs Items.Refresh, a change-notifying list needs
 * its selection put back, and then the current cell is scrolled into view and refocused.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using BrabeLia.Scope.ScopeApp.Common.Commands;

namespace BrabeLia.Scope.ScopeApp.Common.Controls
{
    public static class DataGridIListCommands
    {
        /// <summary>
        /// Created on first read of the matching property and then shared by every grid that binds
        /// to it.
        /// </summary>
        static RelayCommand<DataGrid> swapUpCommand = null;
        static RelayCommand<DataGrid> swapDownCommand = null;
        static RelayCommand<DataGrid> swapUpMultiCommand = null;
        static RelayCommand<DataGrid> swapDownMultiCommand = null;

        public static ICommand SwapUpCommand
        {
            get
            {
                if (swapUpCommand == null)
                {
                    swapUpCommand = new RelayCommand<DataGrid>(SwapUp, CanSwapUp);
                }
                return swapUpCommand;
            }
        }

        private static void SwapUp(DataGrid dataGrid)
        {
            SwapBy(dataGrid, -1);
        }

        /// <summary>
        /// Does no bounds check of its own and relies on CanSwapUp or CanSwapDown. SelectedIndex
        /// counts positions in the grid's view, so this assumes an unsorted, unfiltered view.
        /// Example: SelectedIndex 3 with distance -1 swaps list[3] and list[2] and selects 2,
        /// keeping the same item selected.
        /// </summary>
        private static void SwapBy(DataGrid dataGrid, int distance)
        {
            var list = dataGrid.ItemsSource as IList;
            var oldIndex = dataGrid.SelectedIndex;
            var newIndex = oldIndex + distance;
            var temp = list[oldIndex];
            list[oldIndex] = list[newIndex];
            list[newIndex] = temp;
            dataGrid.SelectedIndex = newIndex;
            if (!(dataGrid.ItemsSource is INotifyCollectionChanged))
            {
                // ObservableCollection はできごとで自己更新するが
                // 通常のコレクションなのでここで更新させる
                dataGrid.Items.Refresh();
            }
            dataGrid.ScrollIntoView(dataGrid.CurrentItem, dataGrid.CurrentColumn);
            // Focus moves only when the grid already held keyboard focus, so a move never pulls
            // focus in from elsewhere.
            if (dataGrid.IsKeyboardFocusWithin)
                dataGrid.GetCurrentCell()?.Focus();
        }

        private static bool CanSwapUp(DataGrid dataGrid)
        {
            if (dataGrid == null)
                return false;

            var list = dataGrid.ItemsSource as IList;
            // Allows indices 1 through Count-1, so no selection (-1) and the top row both fail.
            // The grid's BeginEditCommand must also be executable for it.
            return
                list != null &&
                dataGrid.SelectedIndex < list.Count && dataGrid.SelectedIndex > 0 &&
                DataGrid.BeginEditCommand.CanExecute(null, dataGrid);
        }

        public static ICommand SwapDownCommand
        {
            get
            {
                if (swapDownCommand == null)
                {
                    swapDownCommand = new RelayCommand<DataGrid>(SwapDown, CanSwapDown);
                }
                return swapDownCommand;
            }
        }

        private static void SwapDown(DataGrid dataGrid)
        {
            SwapBy(dataGrid, 1);
        }

        private static bool CanSwapDown(DataGrid dataGrid)
        {
            if (dataGrid == null)
                return false;

            var list = dataGrid.ItemsSource as IList;
            // Allows indices 0 through Count-2; with 5 items, rows 0 to 3 can move down.
            return
                list != null &&
                dataGrid.SelectedIndex < list.Count - 1 && dataGrid.SelectedIndex >= 0 &&
                DataGrid.BeginEditCommand.CanExecute(null, dataGrid);
        }

        public static ICommand SwapUpMultiCommand
        {
            get
            {
                if (swapUpMultiCommand == null)
                {
                    swapUpMultiCommand = new RelayCommand<DataGrid>(SwapUpMulti, CanSwapUpMulti);
                }
                return swapUpMultiCommand;
            }
        }

        private static void SwapUpMulti(DataGrid dataGrid)
        {
            var list = dataGrid.ItemsSource as IList;
            // IndexOf gives -1 for a selected object not in the list; it fails the index > 0 test
            // and only resets insertionIndex.
            var indices = dataGrid.SelectedItems.Cast<object>().Select(o => list.IndexOf(o)).OrderBy(i => i);

            // Holds the final index of the previously handled selected item, so a selected item
            // right below one that stayed in place also stays, keeping a block at the top in
            // order.
            int insertionIndex = -1;
            object[] oldSelectedItems = null;
            bool swapped = false;
            foreach (var index in indices)
            {
                // Example: with selected indices 0, 1, 3, index 0 cannot move, 1 sits right below
                // it and stays, and 3 swaps with 2. With 2, 3, index 2 swaps with 1, then 3 swaps
                // with 2, so both rise by one.
                if (index > 0 && index != insertionIndex + 1)
                {
                    // swap
                    if (!swapped && dataGrid.ItemsSource is INotifyCollectionChanged)
                    {
                        // ObservableCollection は SelectedItems にも反映される仕様なので
                        // 今だけ保存しておく
                        oldSelectedItems = new object[dataGrid.SelectedItems.Count];
                        dataGrid.SelectedItems.CopyTo(oldSelectedItems, 0);
                    }
                    swapped = true;
                    insertionIndex = index - 1;
                    var temp = list[index];
                    list[index] = list[insertionIndex];
                    list[insertionIndex] = temp;
                }
                else
                {
                    insertionIndex = index;
                }
            }
            if (swapped)
            {
                if (oldSelectedItems != null)
                {
                    // Clearing and re-adding the saved objects selects the same items at their new
                    // positions.
                    dataGrid.SelectedItems.Clear();
                    foreach (var item in oldSelectedItems)
                    {
                        dataGrid.SelectedItems.Add(item);
                    }
                }
                else
                {
                    // ObservableCollection はできごとで自己更新するが
                    // 通常のコレクションなのでここで更新させる
                    dataGrid.Items.Refresh();
                }
                dataGrid.ScrollIntoView(dataGrid.CurrentItem, dataGrid.CurrentColumn);
                if (dataGrid.IsKeyboardFocusWithin)
                    dataGrid.GetCurrentCell()?.Focus();
            }
        }

        private static bool CanSwapUpMulti(DataGrid dataGrid)
        {
            // Only checks that something is selected, so a selection that cannot move still
            // enables the command and executing it changes nothing. The grid's SelectAllCommand
            // must also be executable.
            return
                dataGrid != null &&
                dataGrid.ItemsSource is IList &&
                dataGrid.SelectedItems.Count > 0 &&
                DataGrid.SelectAllCommand.CanExecute(null, dataGrid);
        }

        public static ICommand SwapDownMultiCommand
        {
            get
            {
                if (swapDownMultiCommand == null)
                {
                    swapDownMultiCommand = new RelayCommand<DataGrid>(SwapDownMulti, CanSwapDownMulti);
                }
                return swapDownMultiCommand;
            }
        }

        private static void SwapDownMulti(DataGrid dataGrid)
        {
            // Unlike SwapUpMulti, indices of -1 are filtered out before the loop.
            var list = dataGrid.ItemsSource as IList;
            // 順番を下から上にしてインデックスのずれを防ぐ
            var indices = dataGrid.SelectedItems.Cast<object>().Select(o => list.IndexOf(o)).Where(i => i >= 0).OrderByDescending(i => i);

            // Starts one past the end so the bottom-most selected item is checked only against
            // lastIndex.
            int insertionIndex = list.Count;
            // An item at lastIndex cannot move down, and a selected item right above one that
            // stayed also stays.
            int lastIndex = list.Count - 1;
            object[] oldSelectedItems = null;
            bool swapped = false;
            foreach (var index in indices)
            {
                // Example with 5 items: with selected 3, 4, index 4 is last and stays, and 3 sits
                // right above it and stays. With 1, 2, index 2 swaps with 3, then 1 swaps with 2.
                if (index < lastIndex && index != insertionIndex - 1)
                {
                    // swap
                    if (!swapped && dataGrid.ItemsSource is INotifyCollectionChanged)
                    {
                        // ObservableCollection は SelectedItems にも反映される仕様なので
                        // 今だけ保存しておく
                        oldSelectedItems = new object[dataGrid.SelectedItems.Count];
                        dataGrid.SelectedItems.CopyTo(oldSelectedItems, 0);
                    }
                    swapped = true;
                    insertionIndex = index + 1;
                    var temp = list[index];
                    list[index] = list[insertionIndex];
                    list[insertionIndex] = temp;
                }
                else
                {
                    insertionIndex = index;
                }
            }
            if (swapped)
            {
                if (oldSelectedItems != null)
                {
                    dataGrid.SelectedItems.Clear();
                    foreach (var item in oldSelectedItems)
                    {
                        dataGrid.SelectedItems.Add(item);
                    }
                }
                else
                {
                    // ObservableCollection はできごとで自己更新するが
                    // 通常のコレクションなのでここで更新させる
                    dataGrid.Items.Refresh();
                }
                dataGrid.ScrollIntoView(dataGrid.CurrentItem, dataGrid.CurrentColumn);
                if (dataGrid.IsKeyboardFocusWithin)
                    dataGrid.GetCurrentCell()?.Focus();
            }
        }

        private static bool CanSwapDownMulti(DataGrid dataGrid)
        {
            // Same conditions as CanSwapUpMulti, so a selection already at the bottom still
            // enables the command.
            return
                dataGrid != null &&
                dataGrid.ItemsSource is IList &&
                dataGrid.SelectedItems.Count > 0 &&
                DataGrid.SelectAllCommand.CanExecute(null, dataGrid);
        }
    }
}
