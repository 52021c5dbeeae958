/*
 * Watches network availability between StartAsync and StopAsync. When the network goes away, it
 * clears IsConnected on every connected entry in the shared store and queues one warning per
 * entry, tagged with that connection's name. When the network comes back, nothing happens.
 */
using Solvelia.SSLVPN.Core.Stores;
using Solvelia.SSLVPN.Logging.Loggers;
using System.Net.NetworkInformation;

namespace Solvelia.SSLVPN.Core.Portable.Services;

public class PortableConnectorService(IConnectionStore connectionStore, IClientLogger logger) : IPortableConnectorService
{
    public Task StartAsync(CancellationToken cancellationToken)
    {
        NetworkChange.NetworkAvailabilityChanged += OnNetworkAvailabilityChanged;
        return Task.CompletedTask;
    }

    public Task StopAsync(CancellationToken cancellationToken)
    {
        NetworkChange.NetworkAvailabilityChanged -= OnNetworkAvailabilityChanged;
        return Task.CompletedTask;
    }

    private void OnNetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
    {
        if (e.IsAvailable)
        {
            return;
        }

        // For example, with Office connected and Home not, only Office is cleared and one
        // "Disconnected" warning tagged Office is queued.
        foreach (var connection in connectionStore.Connections.Where(connection => connection.IsConnected))
        {
            connection.IsConnected = false;
            logger.LogWarning("Disconnected, network is not available", connection.Name);
        }
    }
}
