/*
 * Turns info and warning calls into log writes tagged "Info" or "Warning". With WriteQueueService,
 * the returned task completes on enqueue, not when the row reaches the database.
 */
using Solvelia.SSLVPN.Logging.Services;

namespace Solvelia.SSLVPN.Logging.Loggers;

public class ClientLogger(IWriteQueueService writeQueueService) : IClientLogger
{
    public Task LogInfo(string message, string connectionName) => writeQueueService.EnqueueAsync("Info", message, connectionName);

    public Task LogWarning(string message, string connectionName) => writeQueueService.EnqueueAsync("Warning", message, connectionName);
}
