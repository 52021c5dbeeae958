/*
 * Holds the in-memory connection list. Initialising copies the given sequence into a list, so
 * later enumerations don't re-run a database query. The loaded event is raised separately, so
 * listeners such as the view model refresh only when asked.
 */
using Solvelia.SSLVPN.Models;

namespace Solvelia.SSLVPN.Core.Stores;

public class ConnectionStore : IConnectionStore
{
    public event EventHandler SystemConnectionsLoaded;

    /// <summary>
    /// Empty until initialised, so AnyConnected returns false instead of failing.
    /// </summary>
    public IEnumerable<Connection> Connections { get; private set; } = [];
    public bool Initialized { get; set; }

    public Task IntializeConnectionsAsync(IEnumerable<Connection> connections)
    {
        Connections = connections.ToList();
        return Task.CompletedTask;
    }

    public Task InvokeSystemConnectionsLoadedEvent()
    {
        // Does nothing when no one has subscribed.
        SystemConnectionsLoaded?.Invoke(this, EventArgs.Empty);
        return Task.CompletedTask;
    }

    public bool AnyConnected() => Connections.Any(connection => connection.IsConnected);
}
