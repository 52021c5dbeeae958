/*
 * Log database contract: create the Logs table, open and close the connection, and insert rows.
 */
namespace Solvelia.SSLVPN.Core.Portable.Data;

public interface IDbDataService
{
    Task CreateDatabaseAsync();
    Task OpenConnectionAsync();
    Task CloseConnectionAsync();
    Task InsertLogAsync(string level, string message, string connectionName);
}
