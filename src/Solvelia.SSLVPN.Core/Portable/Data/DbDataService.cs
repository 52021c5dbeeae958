/*
 * Owns one SqliteConnection to Logs.db beside the executable, used to create the Logs table and
 * insert log rows. Unlike the portable-database classes, it reuses this single connection, which
 * callers open before queued inserts run and close afterwards.
 */
using Dapper;
using Microsoft.Data.Sqlite;

namespace Solvelia.SSLVPN.Core.Portable.Data;

public class DbDataService : IDbDataService
{
    private readonly SqliteConnection _connection = new($"Data Source={Path.Combine(AppContext.BaseDirectory, "Logs.db")}");

    public Task CreateDatabaseAsync() =>
        _connection.ExecuteAsync("CREATE TABLE IF NOT EXISTS Logs(Time TEXT, Level TEXT, Message TEXT, Connection TEXT)");

    public Task OpenConnectionAsync() => _connection.OpenAsync();

    public Task CloseConnectionAsync() => _connection.CloseAsync();

    public Task InsertLogAsync(string level, string message, string connectionName) =>
        _connection.ExecuteAsync("INSERT INTO Logs VALUES (@time, @level, @message, @connectionName)", new { time = DateTime.Now, level, message, connectionName });
}
