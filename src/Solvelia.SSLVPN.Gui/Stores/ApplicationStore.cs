/*
 * GUI-side holder for the portable flag and the settings copied from database models into
 * SettingsState; it also restores the main window.
 */
using Solvelia.SSLVPN.Models.Settings;
using System.Threading.Tasks;
using System.Windows;

namespace Solvelia.SSLVPN.Gui.Stores;

public class ApplicationStore(SettingsState settings)
{
    public SettingsState Settings { get; } = settings;
    public bool IsPortable { get; private set; }

    /// <summary>
    /// Must run before the main window view model is resolved, because that view model reads
    /// IsPortable only once.
    /// </summary>
    public Task SetPortableStateAsync(bool isPortable)
    {
        IsPortable = isPortable;
        return Task.CompletedTask;
    }

    public Task InitializeSettingsAsync(AppSettings appSettings)
    {
        Settings.MinimizedStartup = appSettings.MinimizedStartup;
        return Settings.SetApplicationThemeAsync(appSettings);
    }

    public Task SetSystemSettings(SystemSettings systemSettings)
    {
        Settings.BlockShutdown = systemSettings.BlockShutdown;
        return Task.CompletedTask;
    }

    public void ShowMainWindow()
    {
        // Needs Application.Current.MainWindow to be set and must run on the UI thread. Show
        // unhides the window, Normal undoes minimising, and Activate brings it forward.
        var mainWindow = Application.Current.MainWindow;
        mainWindow.Show();
        mainWindow.WindowState = WindowState.Normal;
        mainWindow.Activate();
    }
}
