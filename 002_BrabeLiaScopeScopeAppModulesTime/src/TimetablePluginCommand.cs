using BrabeLia.Scope.ScopeApp.Common.Models;
using BrabeLia.Scope.ScopeApp.Modules.Timetable.ViewModels;
using BrabeLia.Scope.ScopeApp.Modules.Timetable.Views;
using GalaSoft.MvvmLight.Command;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;

namespace BrabeLia.Scope.ScopeApp.Modules.Timetable
{
    /// <summary>
    /// Exported through MEF so the host lists it as a plug-in command.
    /// </summary>
    [Export(typeof(IPluginCommand))]
    public class TimetablePluginCommand : IPluginCommand
    {
        IScopeAppHost host;
        RelayCommand? command;
        Window? window;

        [ImportingConstructor]
        public TimetablePluginCommand(IScopeAppHost host)
        {
            this.host = host;
        }

        public string DisplayName => "Timetable Player";

        public ICommand Command => command ?? (command = new RelayCommand(Execute));

        /// <summary>
        /// Keeps one window per command. Clicking again only brings it forward; after it closes, a
        /// new view and view model are built.
        /// </summary>
        private void Execute()
        {
            if (window == null)
            {
                window = new TimetableView() { DataContext = new TimetableViewModel(host) };
                window.Closed += (s, e) => window = null;
                window.Show();
            }
            else
            {
                window.Activate();
            }
        }
    }
}
