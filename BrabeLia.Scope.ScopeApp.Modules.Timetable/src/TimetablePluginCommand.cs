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
        /// Keeps one window per command. Clicking again only brings it forward; when it closes, its
        /// view model cleans up, and the next click builds a new view and view model.
        /// </summary>
        private void Execute()
        {
            if (window == null)
            {
                TimetableViewModel viewModel = new TimetableViewModel(host);
                window = new TimetableView() { DataContext = viewModel };
                window.Closed += (s, e) => { viewModel.CleanUpCommand.Execute(null); window = null; };
                window.Show();
            }
            else
            {
                window.Activate();
            }
        }
    }
}
