/*
 * Settings cache; both properties are filled by Initialize.
 */
using Solvelia.SSLVPN.Models.Settings;

namespace Solvelia.SSLVPN.Core.Portable.Handler;

public interface IAppSettingsHandler
{
    AppSettings Settings { get; }
    SystemSettings SystemSettings { get; }

    void Initialize();
}
