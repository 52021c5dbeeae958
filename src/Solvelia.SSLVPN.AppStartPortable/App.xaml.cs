/*
 * Runs the WPF application lifetime for the portable client. Startup lets only one process through
 * a mutex, parses the command line, builds and starts a generic host, then hands the rest of
 * startup to an initializer chosen from the parsed options. Exit tears things down in reverse
 * order: the initializer, then the host, then the mutex. Session ending asks the host's stores
 * whether a system shutdown may go ahead. _host and _initializer stay null when startup stops
 * early, so the exit and session paths check for that.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Solvelia.SSLVPN.AppStartPortable.Initializers;
using Solvelia.SSLVPN.Core.ComandLine;
using Solvelia.SSLVPN.Core.Stores;
using Solvelia.SSLVPN.Core.Utilities;
using Solvelia.SSLVPN.AppStartPortable.Factories;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Solvelia.SSLVPN.Gui.Stores;

namespace Solvelia.SSLVPN.AppStartPortable
{
    public partial class App : Application
    {
        #region == Private Fields ==

        private IHost _host;
        private ILogger _logger;
        private IInitializer _initializer;
        private Mutex _mutex;

        #endregion == Private Fields ==

        #region == Constructors ==

        public App()
        {
            // Set in the constructor so that the whole process renders without hardware
            // acceleration before any window is created.
            RenderOptions.ProcessRenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;
        }

        #endregion == Constructors ==

        #region == Protected Methods ==

        protected override async void OnStartup(StartupEventArgs args)
        {
            // Shuts down with exit code 1, without building a host, when another process already
            // holds the single-instance mutex.
            if (!SingleInstance.Create(ref _mutex))
            {
                Current.Shutdown(1);
                return;
            }

            // A console-only logger is used here because the host and its logging are not built
            // until later.
            var loggerFactory = LoggerFactory.Create(builder => builder.AddConsole());
            _logger = loggerFactory.CreateLogger<App>();

            var options = await CommandLineParserFactory.Create()
                .ParseAsync(args.Args);

            if (options.Startup == StartupType.Exception)
            {
                _logger.LogError(13003, "Failed start application, exception: '{ex}'", options.ErrorMessage);
                Current.Shutdown(1);
                return;
            }

            _host = options.CreateBuilder(args).Build();
            await _host
                .StartAsync();

            _initializer = InitializerFactory.CreateInitializer(_host, options);

            await _initializer.InitializeAsync();

            base.OnStartup(args);
        }


        protected override void OnExit(ExitEventArgs e)
        {
            _initializer?.Dispose();

            // The using statement accepts a null host but StopAsync does not, hence the inner
            // check; the host is null when startup exited before building it.
            using (_host)
            {
                if (_host != null)
                {
                    _host.StopAsync().GetAwaiter().GetResult();
                }
            }

            SingleInstance.Release(ref _mutex, _logger);

            base.OnExit(e);
        }

        protected override void OnSessionEnding(SessionEndingCancelEventArgs e)
        {
            if (_host == null)
            {
                base.OnSessionEnding(e);
                return;
            }

            // Starts as false so that a failed connection query never blocks shutdown.
            bool anyConnections = false;
            var appStore = _host.Services.GetRequiredService<ApplicationStore>();
            var connectionStore = _host.Services.GetRequiredService<IConnectionStore>();

            try
            {
                anyConnections = connectionStore.AnyConnected();
            }
            catch (Exception ex)
            {
                _logger?.LogError(13002, "Error occured while closing application via tray icon, exception: '{ex}'", ex.Message);
            }

            // Only a system shutdown is cancelled, not a logoff, and only when the user setting
            // allows blocking and a connection is active; the main window is shown instead.
            if (e.ReasonSessionEnding == ReasonSessionEnding.Shutdown &&
                appStore.Settings.BlockShutdown && anyConnections)
            {
                e.Cancel = true;
                appStore.ShowMainWindow();
            }

            base.OnSessionEnding(e);
        }
        #endregion == Protected Methods ==
    }
}
