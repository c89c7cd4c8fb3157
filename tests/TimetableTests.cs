/*
 * Checks the Timetable plug-in: that MEF composes its command against a host, how TimetableFile
 * reads and writes comma-separated tables, and that the view model lets go of the host's events on
 * clean-up. Each test gets its own temporary file, which Dispose deletes.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Data;
using System.IO;
using System.Linq;
using BrabeLia.Scope.Devices.ScopeBox;
using BrabeLia.Scope.ScopeApp.Common.Models;
using BrabeLia.Scope.ScopeApp.Modules.Timetable;
using BrabeLia.Scope.ScopeApp.Modules.Timetable.Models;
using BrabeLia.Scope.ScopeApp.Modules.Timetable.ViewModels;
using Xunit;

namespace BrabeLia.Scope.Tests
{
    public class TimetableTests : IDisposable
    {
        class Host : IScopeAppHost
        {
            public event EventHandler Connected;
            public event EventHandler Disconnected;
            public event EventHandler ProjectChanged;
            /// <summary>
            /// True while any of the three events has a handler, which is how the clean-up test
            /// sees the subscriptions.
            /// </summary>
            public bool IsListened => Connected != null || Disconnected != null || ProjectChanged != null;
            public bool IsConnected => true;
            public CommonSettings CommonSettings { get; } = new CommonSettings();
            public Scope2 ScopeBox { get; } = new Scope2(16);
        }

        /// <summary>
        /// GetTempFileName creates the file empty, and the first load in the rejection test relies
        /// on that.
        /// </summary>
        readonly string path = Path.GetTempFileName();

        public void Dispose() => File.Delete(path);

        [Fact]
        public void HostComposesThePluginCommand()
        {
            // The catalog holds only the command type, so Single proves that exactly one
            // IPluginCommand is exported.
            using var container = new CompositionContainer(new TypeCatalog(typeof(TimetablePluginCommand)));
            container.ComposeExportedValue<IScopeAppHost>(new Host());

            IPluginCommand command = container.GetExportedValues<IPluginCommand>().Single();

            Assert.Equal("Timetable Player", command.DisplayName);
            Assert.NotNull(command.Command);
        }

        [Fact]
        public void LoadReadsCaptionsByPositionAndFillsShortRows()
        {
            // The first caption becomes (time) whatever its text, spaces and tabs are stripped
            // from the other captions, and the short row 2,3 is padded with 0.
            File.WriteAllLines(path, new[] { "t,a b,\tc", "0,1.5,2", "2,3" });

            DataTable table = TimetableFile.Load(path);

            Assert.Equal(new[] { "(time)", "ab", "c" }, table.Columns.Cast<DataColumn>().Select(c => c.Caption));
            Assert.Equal(new object[] { 0d, 1.5, 2d }, table.Rows[0].ItemArray);
            Assert.Equal(new object[] { 2d, 3d, 0d }, table.Rows[1].ItemArray);
        }

        [Fact]
        public void SaveThenLoadKeepsValuesAndCaptions()
        {
            // 1E-05 and -7 check that exponent and sign survive a save and reload.
            File.WriteAllLines(path, new[] { "time,x,y", "0,0.1,-7", "1.25,1E-05,300" });
            DataTable table = TimetableFile.Load(path);

            TimetableFile.Save(path, table);
            DataTable loaded = TimetableFile.Load(path);

            Assert.Equal(table.Columns.Cast<DataColumn>().Select(c => c.Caption), loaded.Columns.Cast<DataColumn>().Select(c => c.Caption));
            Assert.Equal(table.Rows.Cast<DataRow>().SelectMany(r => r.ItemArray), loaded.Rows.Cast<DataRow>().SelectMany(r => r.ItemArray));
        }

        [Fact]
        public void LoadRejectsAnEmptyFileAndARowLongerThanTheHeader()
        {
            Assert.ThrowsAny<Exception>(() => TimetableFile.Load(path));

            // Three fields under a two-column header make the load fail.
            File.WriteAllLines(path, new[] { "t,a", "0,1,2" });
            Assert.ThrowsAny<Exception>(() => TimetableFile.Load(path));
        }

        [Fact]
        public void CleanUpLeavesTheHostsEvents()
        {
            Host host = new Host();
            // Constructing the view model subscribes to the host; CleanUpCommand must remove every
            // handler.
            TimetableViewModel viewModel = new TimetableViewModel(host);
            Assert.True(host.IsListened);

            viewModel.CleanUpCommand.Execute(null);

            Assert.False(host.IsListened);
        }
    }
}
