/*
 * Loads saved connections and marks every stored connection disconnected.
 */
using Solvelia.SSLVPN.Models;

namespace Solvelia.SSLVPN.Core.Portable.Handler;

public interface IConnectionHandler
{
    Task<IEnumerable<Connection>> InitializeConnectionsAsync();
    Task DisconnectFromAllAsync();
}
