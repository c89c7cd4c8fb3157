/*
 * Code-behind for the timetable window. When the grid auto-generates a column for a DataView, the
 * generated header is replaced by the matching DataColumn's caption, so users see "(time)" and the
 * file's channel names instead of Time and ChannelN.
 */
using System.Windows;
using System.Data;
using System.Linq;
using System.Windows.Controls;

namespace BrabeLia.Scope.ScopeApp.Modules.Timetable.Views
{
    public partial class TimetableView : Window
    {
        public TimetableView()
        {
            InitializeComponent();
        }

        private void DataGrid_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            DataGridBoundColumn column = e.Column as DataGridBoundColumn;
            DataView view = (sender as DataGrid).ItemsSource as DataView;
            if (view != null && column != null)
            {
                // Generated columns are named by ColumnName, so that name is used to find the
                // column whose caption to show.
                DataColumn dataColumn = view.Table.Columns.OfType<DataColumn>().FirstOrDefault(c => c.ColumnName == e.PropertyName);
                if (dataColumn != null)
                {
                    // Underscores are doubled because WPF treats a single underscore in header
                    // text as an access-key marker and hides it.
                    column.Header = dataColumn.Caption.Replace("_", "__");
                }
            }
        }
    }
}
