/*
 * Reads the first AppSettings row of the portable database and maps columns by name into either
 * settings type. Each call opens its own connection to PortableState.DbFilePath, so the path must
 * already be set.
 */
using Dapper;
using Microsoft.Data.Sqlite;
using Solvelia.SSLVPN.Core.States;
using Solvelia.SSLVPN.Models.Settings;

namespace Solvelia.SSLVPN.Core.Portable.Data;

public class DbAppSettingsService(PortableState portableState) : IDbAppSettingsService
{
    public AppSettings GetSettings() => GetRow<AppSettings>();

    public SystemSettings GetSystemSettings() => GetRow<SystemSettings>();

    private T GetRow<T>()
    {
        using var connection = new SqliteConnection($"Data Source={portableState.DbFilePath}");
        // Returns null when the table has no rows, while a missing table makes the query throw.
        return connection.QueryFirstOrDefault<T>("SELECT * FROM AppSettings");
    }
}
