/*
 * Carries out the portable client's startup once the host is running, and tears it down at exit.
 * The constructor resolves the long-lived services once from the host's container. InitializeAsync
 * starts a second-instance listener, prepares the stores and the database, starts background
 * services, and then decides how far to load. With no database file, or with settings marked
 * secure, it shows the main window without loading saved settings or connections; otherwise it
 * loads both first. Dispose blocks on each asynchronous shutdown step because its caller is
 * synchronous.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Solvelia.SSLVPN.Core;
using Solvelia.SSLVPN.Core.Portable.Data;
using Solvelia.SSLVPN.Core.Portable.Handler;
using Solvelia.SSLVPN.Core.Portable.Services;
using Solvelia.SSLVPN.Core.Stores;
using Solvelia.SSLVPN.Core.Utilities;
using Solvelia.SSLVPN.Enumerations;
using Solvelia.SSLVPN.Gui.Extensions;
using Solvelia.SSLVPN.Gui.Pages;
using Solvelia.SSLVPN.Gui.Pages.TrayIcon;
using Solvelia.SSLVPN.Gui.Stores;
using Solvelia.SSLVPN.Logging.Loggers;
using Solvelia.SSLVPN.Logging.Services;
using Solvelia.SSLVPN.Models;
using Solvelia.SSLVPN.Models.Settings;
using Solvelia.SSLVPN.Utilities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Solvelia.SSLVPN.AppStartPortable.Initializers
{
    internal class DefaultInitializer : IInitializer
    {
        #region == Private Fields ==

        private readonly IHost _host;
        private readonly IClientLogger _logger;
        private readonly IDbDataService _dbDataService;
        private readonly IWriteQueueService _writeQueueService;
        private readonly IConnectionStore _connectionsStore;
        private readonly IPortableStore _portableStore;
        private readonly IPortableAppFunctionsHandler _portableAppFunctionsHandler;
        private readonly IDbAppSettingsService _dbAppSettingsService;
        private readonly IAppSettingsHandler _appSettingsHandler;
        private readonly IPortableConnectorService _portableConnectorService;
        private readonly ApplicationStore _applicationStore;

        /// <summary>
        /// Set only by InitializeConnectionsAsync, so it stays null on the early-return paths;
        /// Dispose checks for that.
        /// </summary>
        private IConnectionHandler _connectionHandler;
        private MainWindow _mainWindow;
        private PortableTrayIconService _portableTrayIconService;

        #endregion

        #region == Constructors ==

        public DefaultInitializer(IHost host)
        {
            _host = host;
            _logger = _host.Services.GetRequiredService<IClientLogger>();
            _dbDataService = _host.Services.GetRequiredService<IDbDataService>();
            _writeQueueService = _host.Services.GetRequiredService<IWriteQueueService>();
            _connectionsStore = _host.Services.GetRequiredService<IConnectionStore>();
            _portableStore = _host.Services.GetRequiredService<IPortableStore>();
            _portableAppFunctionsHandler = _host.Services.GetRequiredService<IPortableAppFunctionsHandler>();
            _dbAppSettingsService = _host.Services.GetRequiredService<IDbAppSettingsService>();
            _appSettingsHandler = _host.Services.GetRequiredService<IAppSettingsHandler>();
            _portableConnectorService = _host.Services.GetRequiredService<IPortableConnectorService>();
            _applicationStore = _host.Services.GetRequiredService<ApplicationStore>();
        }

        #endregion

        #region == Public Methods ==

        public async Task InitializeAsync()
        {
            // Started first and not awaited, so second-instance notifications can be handled while
            // the rest of initialization is still running.
            RunInstanceListener();

            // initialize portable store
            _portableStore.Initialize();

            // The theme comes from a fresh AppSettings here; saved settings are applied later, and
            // only on the full path.
            await _applicationStore.Settings.SetApplicationThemeAsync(new AppSettings());

            // set application state to portable
            await _applicationStore.SetPortableStateAsync(true);

            // The database is created before a connection to it is opened; both steps run on every
            // path, including the early returns.
            await _dbDataService.CreateDatabaseAsync();

            await _dbDataService.OpenConnectionAsync();

            await _logger.LogInfo($"Starting Solvelia VPN Client (Portable) on '{SystemInformationUtility.GetMachineName()}'", string.Empty);

            // starts network monitor service
            await _portableAppFunctionsHandler.StartNetworkMonitorAsync();

            // starts connectors
            await _portableConnectorService.StartAsync(CancellationToken.None);

            // With no database file, the window is shown without marking the database as present
            // and without loading settings or connections.
            if (!_portableAppFunctionsHandler.DbFileExists())
            {
                ShowMainWindow();
                return;
            }

            _portableStore.SetDbExists(true);

            var appSettings = _dbAppSettingsService.GetSettings();
            // The database counts as encrypted only when IsSecure is non-empty and not exactly
            // bool.FalseString ("False"), and the comparison is case-sensitive. Examples: null
            // settings or a null IsSecure give false, so not encrypted; "" is not encrypted;
            // "True" is encrypted; lower-case "false" also counts as encrypted.
            if ((!(appSettings?.IsSecure.Equals(bool.FalseString) ?? true)) && !string.IsNullOrEmpty(appSettings?.IsSecure))
            {
                _portableStore.SetIsEncrypted(true);
                ShowMainWindow();
                return;
            }

            // initialize db
            await _portableAppFunctionsHandler.InitializeDbAsync();

            // Settings are loaded before connections; each step logs and swallows its own failure,
            // so the window is still shown if either one fails.
            await InitializeSavedSettingsAsync();
            await InitializeConnectionsAsync();

            ShowMainWindow();
        }

        public void Dispose()
        {
            // Each asynchronous step is blocked on because Dispose is synchronous. The database is
            // closed first, then the background services stop, then connections are dropped and
            // the window closes.
            _portableAppFunctionsHandler.CloseDbAsync().GetAwaiter().GetResult();
            _dbDataService.CloseConnectionAsync().GetAwaiter().GetResult();

            _writeQueueService.Dispose();

            _portableAppFunctionsHandler.StopNetworkMonitorAsync().GetAwaiter().GetResult();
            _portableConnectorService.StopAsync(CancellationToken.None).GetAwaiter().GetResult();

            if (_connectionHandler != null)
            {
                _connectionHandler.DisconnectFromAllAsync().GetAwaiter().GetResult();
            }

            if (_mainWindow?.DataContext is PortableMainWindowVm mainWindowVm)
            {
                mainWindowVm.Dispose();
            }

            _mainWindow?.Close();
        }

        #endregion

        #region == Private Methods ==

        private async Task InitializeSavedSettingsAsync()
        {
            try
            {
                // Intialized ApplicationStore.Settings and AppSettingsHandler.Settings;
                _appSettingsHandler.Initialize();
                // Fills the application store from the handler's settings, which Initialize must
                // load first.
                await _applicationStore.InitializeSettingsAsync(_appSettingsHandler.Settings);

                await _applicationStore.SetSystemSettings(_appSettingsHandler.SystemSettings);

                await _logger.LogInfo("Successfully intialized settings", string.Empty);
            }
            catch (Exception ex)
            {
                await _logger.LogWarning($"Failed initialize settings, exception: '{ex.Message}'", string.Empty);
            }
        }

        private async Task InitializeConnectionsAsync()
        {
            try
            {
                // Assigned before the loading calls, so Dispose can still disconnect if one of
                // them throws.
                _connectionHandler = _host.Services.GetRequiredService<IConnectionHandler>();

                IEnumerable<Connection> connections = await _connectionHandler.InitializeConnectionsAsync();

                await _connectionsStore.IntializeConnectionsAsync(connections);
                await _logger.LogInfo("Successfully initialized connections", string.Empty);

                // Marked initialized only after the store holds the connections, and before the
                // loaded event is raised; if an earlier step throws, neither happens.
                _connectionsStore.Initialized = true;

                await _connectionsStore.InvokeSystemConnectionsLoadedEvent();
            }
            catch (Exception ex)
            {
                await _logger.LogWarning($"Failed initialize connections, exception: '{ex.Message}'", string.Empty);
            }
        }

        private void ShowMainWindow()
        {
            _mainWindow = _host.Services.GetRequiredService<MainWindow>();

            // MinimizedStartup keeps the window hidden; the tray icon is shown either way.
            if (_applicationStore?.Settings.MinimizedStartup ?? false)
            {
                _mainWindow.Hide();
            }
            else
            {
                _mainWindow.Show();
            }

            _portableTrayIconService = _host.Services.GetRequiredService<PortableTrayIconService>();
            _portableTrayIconService?.ShowTrayIcon();
        }

        /// <summary>
        /// Static so it can be passed to the listener as a callback; DefaultDesktopOnly shows the
        /// box on the default desktop.
        /// </summary>
        private static void ShowErrorMessageBox()
        {
            MessageBox.Show(
                    ApplicationResourceExtension.GetErrorString(ErrorCode.ClientIsAlreadyRunning),
                    "Solvelia VPN Client",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error,
                    MessageBoxResult.OK,
                    MessageBoxOptions.DefaultDesktopOnly
                );
        }

        private void RunInstanceListener()
        {
            _ = Task.Run(() =>
            {
                // Runs on a thread-pool task; the UI dispatcher and the two callbacks are handed
                // to the listener.
                SingleInstance.Listen(Application.Current.Dispatcher, _applicationStore.ShowMainWindow, ShowErrorMessageBox);
            });
        }

        #endregion
    }
}
