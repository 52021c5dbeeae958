/*
 * User settings mapped from the AppSettings row; these defaults apply when no row exists.
 */
namespace Solvelia.SSLVPN.Models.Settings;

public class AppSettings
{
    public string IsSecure { get; set; } = bool.FalseString;
    public bool MinimizedStartup { get; set; }
    public string Theme { get; set; } = "Light";
}
