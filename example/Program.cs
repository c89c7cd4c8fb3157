/*
 * Main builds a WPF application, reads CommonSettings from settings.xml beside the executable and
 * hands them to a Host, which it exports into a MEF container built over the module DLLs in the
 * same folder. Each exported IPluginCommand becomes a button bound to its command, under a check
 * box that drives the host's IsConnected. The host is exported before GetExportedValues is called,
 * so plug-ins that import IScopeAppHost can be composed.
 */
using BrabeLia.Scope.Devices.ScopeBox;
using BrabeLia.Scope.ScopeApp.Common.Models;
using GalaSoft.MvvmLight.Threading;
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;

namespace BrabeLia.Scope.Example
{
    /// <summary>
    /// Does the scope app's part for the plug-ins: the scope app itself is not in this repository.
    /// The device is the Scope2 stand-in, and a check box plays the connection.
    /// </summary>
    class Host : IScopeAppHost
    {
        bool isConnected;

        public Host(CommonSettings commonSettings) => CommonSettings = commonSettings;

        public event EventHandler? Connected;
        public event EventHandler? Disconnected;
        public event EventHandler? ProjectChanged;

        public bool IsConnected
        {
            get => isConnected;
            set
            {
                // The field is set before the event fires, so handlers that read IsConnected see
                // the new state; every set raises an event, even when the value is unchanged.
                isConnected = value;
                (value ? Connected : Disconnected)?.Invoke(this, EventArgs.Empty);
            }
        }

        public CommonSettings CommonSettings { get; }

        /// <summary>
        /// A target with 64 bytes of data area.
        /// </summary>
        public Scope2 ScopeBox { get; } = new Scope2(64);
    }

    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application application = new Application();
            // Called on the UI thread before any plug-in is created.
            DispatcherHelper.Initialize();

            string folder = AppContext.BaseDirectory;
            CommonSettings settings;
            using (FileStream stream = File.OpenRead(Path.Combine(folder, "settings.xml")))
            {
                settings = (CommonSettings)new XmlSerializer(typeof(CommonSettings)).Deserialize(stream)!;
            }
            Host host = new Host(settings);

            // Only DLLs whose names match the module pattern are scanned.
            CompositionContainer container = new CompositionContainer(new DirectoryCatalog(folder, "BrabeLia.Scope.ScopeApp.Modules.*.dll"));
            container.ComposeExportedValue<IScopeAppHost>(host);

            CheckBox connected = new CheckBox { Content = "Connected", Margin = new Thickness(4) };
            // IsChecked is a nullable bool, so only a checked box counts as connected.
            connected.Click += (s, e) => host.IsConnected = connected.IsChecked == true;
            StackPanel panel = new StackPanel();
            panel.Children.Add(connected);
            foreach (IPluginCommand plugin in container.GetExportedValues<IPluginCommand>())
            {
                panel.Children.Add(new Button { Content = plugin.DisplayName, Command = plugin.Command, Margin = new Thickness(4) });
            }
            application.Run(new Window { Title = "BrabeLia Scope", Content = panel, Width = 240, SizeToContent = SizeToContent.Height });
        }
    }
}
