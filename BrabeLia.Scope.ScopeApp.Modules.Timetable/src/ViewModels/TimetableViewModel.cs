/*
 * Plays a loaded timetable against the connected scope. Open loads a CSV into Table and prepares
 * an empty HistoryTable with the same columns. Play starts a background loop that, once per
 * interval, interpolates each channel at the elapsed time, writes it to the matching writable
 * variable and queues a history row on the UI thread. Stop, a disconnect or a project change only
 * set a flag that the loop reads on each tick. Changes to IsPlaying and Table refresh the
 * commands' enabled state and switch tabs, and CleanUp detaches from the host events.
 */
using BrabeLia.Scope.Common;
using BrabeLia.Scope.ScopeApp.Common.Models;
using BrabeLia.Scope.ScopeApp.Modules.Timetable.Models;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using Microsoft.Win32;
using System;
using System.ComponentModel.Composition;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace BrabeLia.Scope.ScopeApp.Modules.Timetable.ViewModels
{
    public class TimetableViewModel : ViewModelBase
    {
        /// <summary>
        /// Playback tick in milliseconds; ticks are aligned to multiples of it from the start time.
        /// </summary>
        int intervalMilisecond = 1000;
        /// <summary>
        /// When the history reaches this many rows, its oldest half is removed before the next row
        /// is added.
        /// </summary>
        int maxHistoryRowCount = 60;


        bool isPlaying = false;
        public bool IsPlaying
        {
            get => isPlaying;
            private set
            {
                if (Set(ref isPlaying, value))
                {
                    PlayCommand.RaiseCanExecuteChanged();
                    StopCommand.RaiseCanExecuteChanged();
                    OpenCommand.RaiseCanExecuteChanged();
                    // Starting playback selects tab 1, while assigning a new table selects tab 0.
                    if (value)
                    {
                        TabSelectedIndex = 1;
                    }
                }
            }
        }

        DataTable? table = null;
        public DataTable? Table
        {
            get => table;
            private set
            {
                if (Set(ref table, value))
                {
                    PlayCommand.RaiseCanExecuteChanged();
                    SaveCommand.RaiseCanExecuteChanged();
                    TabSelectedIndex = 0;
                }
            }
        }

        DataTable? historyTable = null;
        public DataTable? HistoryTable
        {
            get => historyTable;
            private set => Set(ref historyTable, value);
        }

        DataView? historyView = null;
        public DataView? HistoryView
        {
            get => historyView;
            private set => Set(ref historyView, value);
        }

        int tabSelectedIndex = 0;
        public int TabSelectedIndex
        {
            get => tabSelectedIndex;
            set => Set(ref tabSelectedIndex, value);
        }

        double totalTimeSecondes;
        public double TotalTimeSecondes
        {
            get => totalTimeSecondes;
            private set => Set(ref totalTimeSecondes, value);
        }

        double elapsedTimeSeconds;
        public double ElapsedTimeSeconds
        {
            get => elapsedTimeSeconds;
            private set => Set(ref elapsedTimeSeconds, value);
        }

        /// <summary>
        /// Set by Stop and read by the playback loop once per tick, so a stop takes effect within
        /// about one interval.
        /// </summary>
        bool isStopRequested = false;

        IScopeAppHost host;

        #region Constructors

        public TimetableViewModel(IScopeAppHost host)
        {
            this.host = host;
            this.host.Connected += host_Connected;
            this.host.Disconnected += host_Disconnected;
            this.host.ProjectChanged += host_ProjectChanged;
        }

        ~TimetableViewModel()
        {
            System.Diagnostics.Debug.WriteLine("Call the destrucotr of TimetableViewModel");
        }

        private void host_Connected(object? sender, EventArgs e)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                PlayCommand.RaiseCanExecuteChanged();
            });
        }
        /// <summary>
        /// Host events may arrive off the UI thread, so the work is marshalled there before it
        /// touches the commands.
        /// </summary>
        private void host_Disconnected(object? sender, EventArgs e)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                Stop();
                PlayCommand.RaiseCanExecuteChanged();
            });
        }

        private void host_ProjectChanged(object? sender, EventArgs e)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                Stop();
            });
        }

        #endregion

        #region Commands

        RelayCommand playCommand;
        public RelayCommand PlayCommand => playCommand ?? (playCommand = new RelayCommand(Play, CanPlay));
        private void Play()
        {
            if (!CanPlay()) return;

            IsPlaying = true;
            isStopRequested = false;

            HistoryTable.Rows.Clear();

            Task.Factory.StartNew(() =>
            {
                // Maps each channel column, by caption, to the first writable variable with that
                // actual name; a null entry marks a channel with no such variable.
                ScopeExtendedVariableInfo[] variableInfos =
                    Table.Columns.Cast<DataColumn>()
                    .Skip(1)
                    .Select(c => host.CommonSettings.VariableInfos
                        .FirstOrDefault(i => i.Writable && i.ActualName == c.Caption))
                    .ToArray();

                int index = 0;
                // Because current and next start equal, the first tick gets ratio 1 and plays row
                // 0 unchanged.
                double[] currentRow = Table.Rows[index].ItemArray.Cast<double>().ToArray();
                double[] nextRow = currentRow;

                DateTime startTime = DateTime.Now;
                DateTime now = startTime;

                while (index < Table.Rows.Count && !isStopRequested)
                {
                    TimeSpan elapsedTimeSpan = now - startTime;
                    ElapsedTimeSeconds = elapsedTimeSpan.TotalSeconds;
                    // Advances until nextRow is the first row whose time is not before the elapsed
                    // time, with currentRow the row just before it. Past the last row, both stay
                    // on that row and index reaches Count, so the outer loop ends after this tick.
                    while (nextRow[0] < elapsedTimeSpan.TotalSeconds)
                    {
                        currentRow = nextRow;
                        index++;
                        if (index >= Table.Rows.Count)
                        {
                            break;
                        }
                        nextRow = Table.Rows[index].ItemArray.Cast<double>().ToArray();
                    }
                    // This is a linear interpolation factor. With current at 2 s, next at 4 s and
                    // 3 s elapsed, the ratio is 0.5; equal times give 1, avoiding a division by
                    // zero.
                    double ratio = nextRow[0] == currentRow[0] ? 1 : ((elapsedTimeSpan.TotalSeconds - currentRow[0]) / (nextRow[0] - currentRow[0]));

                    object[] historyRow = new object[HistoryTable.Columns.Count];
                    historyRow[0] = ElapsedTimeSeconds;
                    for (int i = 0; i < variableInfos.Length; i++)
                    {
                        ScopeExtendedVariableInfo variableInfo = variableInfos[i];
                        if (variableInfo == null)
                        {
                            historyRow[i + 1] = "Undefined variable";
                            continue;
                        }
                        // The value interpolated in table units is multiplied by Scale to give the
                        // value written; the history keeps the rounded value divided back by
                        // Scale.
                        double value = (currentRow[i + 1] + ((nextRow[i + 1] - currentRow[i + 1]) * ratio)) * variableInfo.Scale;
                        value = variableInfo.ActualType.Round(value);
                        try
                        {
                            host.ScopeBox.WriteValue(variableInfo.Address, value, variableInfo.ActualType);
                            historyRow[i + 1] = value / variableInfo.Scale;
                        }
                        catch (Exception ex)
                        {
                            // A failed write puts its message in that cell, and playback goes on
                            // with the next channel.
                            historyRow[i + 1] = ex.Message;
                        }
                    }

                    // Rows are made and added on the UI thread, where the grid reads the table.
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        DataRowCollection rows = HistoryTable.Rows;
                        // Row 0 is the oldest row added; the view shows rows newest first by
                        // sorting on Time.
                        if (rows.Count >= maxHistoryRowCount)
                        {
                            for (int i = 0; i < maxHistoryRowCount / 2; i++)
                            {
                                rows.RemoveAt(0);
                            }
                        }
                        rows.Add(historyRow);
                    });
                    // Sleeps to the next multiple of the interval since start, so drift does not
                    // build up: at 1030 ms elapsed with a 1000 ms interval, it sleeps 970 ms.
                    Thread.Sleep(intervalMilisecond - (int)(DateTime.Now - startTime).TotalMilliseconds % intervalMilisecond);
                    now = DateTime.Now;
                }
            }).ContinueWith((Task result) =>
            {
                // Runs on the context captured when Play was called, so IsPlaying can update the
                // commands; any exception from the loop is shown as its joined inner messages.
                IsPlaying = false;
                isStopRequested = true;

                if (result.Exception != null)
                {
                    ShowMessage(result.Exception);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
        private bool CanPlay()
        {
            // Needs a time column plus at least one channel, and at least one row.
            return host.IsConnected && !IsPlaying && Table != null && Table.Rows.Count != 0 && Table.Columns.Count >= 2;
        }

        RelayCommand stopCommand;
        public RelayCommand StopCommand => stopCommand ?? (stopCommand = new RelayCommand(Stop, CanStop));
        private void Stop()
        {
            // Only requests the stop; the loop sees the flag at its next check.
            isStopRequested = true;
        }
        private bool CanStop()
        {
            return IsPlaying;
        }

        RelayCommand saveCommand;
        public RelayCommand SaveCommand => saveCommand ?? (saveCommand = new RelayCommand(Save, CanSave));

        private void Save()
        {
            SaveFileDialog dialog = new SaveFileDialog
            {
                Title = "Save Timetable data",
                Filter = "CSV File|*.csv|All types|*.*",
            };
            if (dialog.ShowDialog() == true)
            {
                try
                {
                    TimetableFile.Save(dialog.FileName, Table);
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                }
            }
        }
        private bool CanSave()
        {
            return Table != null;
        }

        RelayCommand openCommand;
        public RelayCommand OpenCommand => openCommand ?? (openCommand = new RelayCommand(Open, CanOpen));

        private void Open()
        {
            OpenFileDialog dialog = new OpenFileDialog
            {
                Title = "Load Timetable data",
                Filter = "CSV File|*.csv|All types|*.*",
            };
            if (dialog.ShowDialog() == true)
            {
                try
                {
                    // Table is assigned before the steps below, so if one of them throws, the new
                    // table stays loaded and only the message is shown.
                    Table = TimetableFile.Load(dialog.FileName);
                    // Uses the largest time in the table, not the last row's time.
                    TotalTimeSecondes = Table.Rows.Cast<DataRow>().Select(r => (double)r[0]).Max();
                    ElapsedTimeSeconds = 0;
                    // Clone copies the columns but no rows.
                    HistoryTable = Table.Clone();
                    foreach (DataColumn column in HistoryTable.Columns.Cast<DataColumn>().Skip(1))
                    {
                        column.AllowDBNull = true;
                        column.DefaultValue = DBNull.Value;
                        // Channel cells become object so they can hold either a number or an error
                        // text such as "Undefined variable"; the Time column stays a non-null
                        // double.
                        column.DataType = typeof(object);
                    }
                    // Sorting on the Time column shows the newest history row first.
                    HistoryView = new DataView(HistoryTable)
                    {
                        Sort = "Time Desc"
                    };
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                }
            }
        }
        private bool CanOpen()
        {
            return !IsPlaying;
        }

        RelayCommand cleanUpCommand;
        public RelayCommand CleanUpCommand => cleanUpCommand ?? (cleanUpCommand = new RelayCommand(CleanUp));

        private void CleanUp()
        {
            // Stops any running loop and unsubscribes from host events, so the host's events no
            // longer hold a reference to this view model.
            Stop();
            host.Connected -= host_Connected;
            host.Disconnected -= host_Disconnected;
            host.ProjectChanged -= host_ProjectChanged;
        }

        static string JoinMessage(AggregateException exception)
        {
            return string.Join("\r\n", exception.InnerExceptions.Select(ex => ex.Message));
        }

        static void ShowMessage(AggregateException exception)
        {
            MessageBox.Show(JoinMessage(exception));
        }
        #endregion
    }
}
