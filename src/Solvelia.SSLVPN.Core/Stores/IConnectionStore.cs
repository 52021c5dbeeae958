/*
 * Contract for the connection list shared by handlers, the connector service and the view model.
 * SystemConnectionsLoaded fires only when InvokeSystemConnectionsLoadedEvent is called;
 * Initialized is set by callers.
 */
using Solvelia.SSLVPN.Models;

namespace Solvelia.SSLVPN.Core.Stores;

public interface IConnectionStore
{
    event EventHandler SystemConnectionsLoaded;

    IEnumerable<Connection> Connections { get; }
    bool Initialized { get; set; }

    Task IntializeConnectionsAsync(IEnumerable<Connection> connections);
    Task InvokeSystemConnectionsLoadedEvent();
    bool AnyConnected();
}
