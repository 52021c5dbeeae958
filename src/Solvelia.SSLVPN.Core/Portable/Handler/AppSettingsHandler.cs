/*
 * Caches the settings loaded by Initialize. It falls back to fresh default objects when the
 * database has no row, so both properties are non-null after Initialize and null before it.
 */
using Solvelia.SSLVPN.Core.Portable.Data;
using Solvelia.SSLVPN.Models.Settings;

namespace Solvelia.SSLVPN.Core.Portable.Handler;

public class AppSettingsHandler(IDbAppSettingsService dbAppSettingsService) : IAppSettingsHandler
{
    public AppSettings Settings { get; private set; }
    public SystemSettings SystemSettings { get; private set; }

    public void Initialize()
    {
        Settings = dbAppSettingsService.GetSettings() ?? new AppSettings();
        SystemSettings = dbAppSettingsService.GetSystemSettings() ?? new SystemSettings();
    }
}
