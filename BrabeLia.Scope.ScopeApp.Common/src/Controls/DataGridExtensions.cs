/*
 * Extension methods that find the row and cell elements a DataGrid shows for a data item and
 * column. A cell is taken from the row's cells presenter at the column's position in grid.Columns,
 * and lookups give null when the element has not been generated.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace BrabeLia.Scope.ScopeApp.Common.Controls
{
    public static class DataGridExtensions
    {
        public static DataGridRow GetRow(this DataGrid grid, object item)
        {
            return grid.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
        }

        public static DataGridCell GetCell(this DataGrid grid, DataGridRow row, DataGridColumn column)
        {
            if (row == null)
                return null;

            // With no presenter yet, the row is scrolled into view and searched once more.
            var presenter = row.GetVisualDescendants().FirstOrDefault(n => n is DataGridCellsPresenter) as DataGridCellsPresenter;
            if (presenter == null)
            {
                grid.ScrollIntoView(row.Item, column);
                presenter = row.GetVisualDescendants().FirstOrDefault(n => n is DataGridCellsPresenter) as DataGridCellsPresenter;
            }

            if (presenter == null)
                return null;

            return presenter.ItemContainerGenerator.ContainerFromIndex(grid.Columns.IndexOf(column)) as DataGridCell;
        }

        public static DataGridRow GetCurrentRow(this DataGrid grid)
        {
            // A null or unrealized CurrentItem gives a null row, and GetCell then returns null.
            return grid.GetRow(grid.CurrentItem);
        }

        public static DataGridCell GetCurrentCell(this DataGrid grid)
        {
            return grid.GetCell(grid.GetCurrentRow(), grid.CurrentColumn);
        }

        public static IEnumerable<DataGridCell> GetSelectedCells(this DataGrid grid)
        {
            // Cells whose content or parent DataGridCell is missing are dropped, so fewer cells
            // than SelectedCells can come back.
            return grid.SelectedCells
                .Select(cellInfo => cellInfo.Column.GetCellContent(cellInfo.Item))
                .Where(content => content != null)
                .Select(content => content.Parent as DataGridCell)
                .Where(cell => cell != null);
        }
    }
}
