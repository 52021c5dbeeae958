/*
 * Loads saved connections from the portable database and clears connected flags in the shared
 * connection store.
 */
using Dapper;
using Microsoft.Data.Sqlite;
using Solvelia.SSLVPN.Core.States;
using Solvelia.SSLVPN.Core.Stores;
using Solvelia.SSLVPN.Models;

namespace Solvelia.SSLVPN.Core.Portable.Handler;

public class ConnectionHandler(PortableState portableState, IConnectionStore connectionStore) : IConnectionHandler
{
    public async Task<IEnumerable<Connection>> InitializeConnectionsAsync()
    {
        // A fresh connection to DbFilePath on each call; rows map by column name, so every loaded
        // IsConnected is false.
        await using var connection = new SqliteConnection($"Data Source={portableState.DbFilePath}");
        return await connection.QueryAsync<Connection>("SELECT * FROM Connections");
    }

    public Task DisconnectFromAllAsync()
    {
        // Only the in-memory store objects change; nothing is written to the database, and the
        // task is already complete.
        foreach (var connection in connectionStore.Connections.Where(connection => connection.IsConnected))
        {
            connection.IsConnected = false;
        }

        return Task.CompletedTask;
    }
}
