/*
 * Queues log rows for writing; disposing waits for the queued writes to finish.
 */
namespace Solvelia.SSLVPN.Logging.Services;

public interface IWriteQueueService : IDisposable
{
    Task EnqueueAsync(string level, string message, string connectionName);
}
