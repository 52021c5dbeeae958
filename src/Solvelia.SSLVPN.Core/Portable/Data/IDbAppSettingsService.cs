/*
 * Reads settings from the portable database; results can be null when no settings row exists.
 */
using Solvelia.SSLVPN.Models.Settings;

namespace Solvelia.SSLVPN.Core.Portable.Data;

public interface IDbAppSettingsService
{
    AppSettings GetSettings();
    SystemSettings GetSystemSettings();
}
