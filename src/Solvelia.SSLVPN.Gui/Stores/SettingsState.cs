/*
 * Holds GUI settings and applies the theme by swapping the window brushes in the application
 * resources.
 */
using Solvelia.SSLVPN.Models.Settings;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace Solvelia.SSLVPN.Gui.Stores;

public class SettingsState
{
    public bool MinimizedStartup { get; set; }
    public bool BlockShutdown { get; set; }
    public string Theme { get; set; }

    public Task SetApplicationThemeAsync(AppSettings appSettings)
    {
        Theme = appSettings.Theme;
        // Only the exact string "Dark" selects dark colours; any other value, including null or
        // "dark", gives black on white.
        bool isDark = Theme == "Dark";
        // Replacing an application resource entry updates controls that reference the key as a
        // dynamic resource.
        Application.Current.Resources["WindowBackground"] = isDark ? Brushes.Black : Brushes.White;
        Application.Current.Resources["WindowForeground"] = isDark ? Brushes.White : Brushes.Black;
        return Task.CompletedTask;
    }
}
