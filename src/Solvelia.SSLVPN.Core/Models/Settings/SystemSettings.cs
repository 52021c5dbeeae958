/*
 * System-level settings, read from the same AppSettings row as AppSettings.
 */
namespace Solvelia.SSLVPN.Models.Settings;

public class SystemSettings
{
    public bool BlockShutdown { get; set; }
}
