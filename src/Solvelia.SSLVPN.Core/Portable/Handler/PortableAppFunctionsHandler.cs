/*
 * Manages the portable database file named by PortableState.DbFilePath. It checks whether the file
 * exists, creates the AppSettings and Connections tables if missing, and releases pooled SQLite
 * connections. It also logs network availability changes through the static NetworkChange event
 * between the start and stop calls.
 */
using Dapper;
using Microsoft.Data.Sqlite;
using Solvelia.SSLVPN.Core.States;
using Solvelia.SSLVPN.Logging.Loggers;
using System.Net.NetworkInformation;

namespace Solvelia.SSLVPN.Core.Portable.Handler;

public class PortableAppFunctionsHandler(PortableState portableState, IClientLogger logger) : IPortableAppFunctionsHandler
{
    /// <summary>
    /// Depends on PortableStore.Initialize having set the path; a null path makes File.Exists
    /// return false.
    /// </summary>
    public bool DbFileExists() => File.Exists(portableState.DbFilePath);

    public async Task InitializeDbAsync()
    {
        await using var connection = new SqliteConnection($"Data Source={portableState.DbFilePath}");
        // Two statements in one command. IF NOT EXISTS leaves existing tables and rows untouched,
        // and opening the connection creates the file if absent.
        await connection.ExecuteAsync(
            "CREATE TABLE IF NOT EXISTS AppSettings(IsSecure TEXT, MinimizedStartup INTEGER, Theme TEXT, BlockShutdown INTEGER);" +
            "CREATE TABLE IF NOT EXISTS Connections(Name TEXT, Server TEXT)");
    }

    public Task CloseDbAsync()
    {
        // Pooled connections keep the file open after disposal; clearing every pool lets the file
        // be deleted, as the startup test does.
        SqliteConnection.ClearAllPools();
        return Task.CompletedTask;
    }

    public Task StartNetworkMonitorAsync()
    {
        // The event is static, so each extra subscription logs each change once more until a
        // matching unsubscribe.
        NetworkChange.NetworkAvailabilityChanged += OnNetworkAvailabilityChanged;
        return Task.CompletedTask;
    }

    public Task StopNetworkMonitorAsync()
    {
        NetworkChange.NetworkAvailabilityChanged -= OnNetworkAvailabilityChanged;
        return Task.CompletedTask;
    }

    private void OnNetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e) =>
        logger.LogInfo(e.IsAvailable ? "Network is available" : "Network is not available", string.Empty);
}
