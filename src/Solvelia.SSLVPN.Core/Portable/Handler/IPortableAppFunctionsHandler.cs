/*
 * Portable lifecycle operations: database file check, schema setup, pool release and network
 * monitoring.
 */
namespace Solvelia.SSLVPN.Core.Portable.Handler;

public interface IPortableAppFunctionsHandler
{
    bool DbFileExists();
    Task InitializeDbAsync();
    Task CloseDbAsync();
    Task StartNetworkMonitorAsync();
    Task StopNetworkMonitorAsync();
}
