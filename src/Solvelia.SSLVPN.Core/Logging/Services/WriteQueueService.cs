/*
 * Serialises log inserts by chaining each one onto the previous worker task under a lock. Rows are
 * therefore written one at a time, in enqueue order, on the thread pool. Dispose closes the queue
 * and then blocks until the chain drains; any enqueue after that is dropped without notice.
 */
using Solvelia.SSLVPN.Core.Portable.Data;

namespace Solvelia.SSLVPN.Logging.Services;

public class WriteQueueService(IDbDataService dbDataService) : IWriteQueueService
{
    private readonly Lock _lock = new();
    /// <summary>
    /// Tail of the chain; it starts completed so the first write runs at once.
    /// </summary>
    private Task _worker = Task.CompletedTask;
    private bool _disposed;

    public Task EnqueueAsync(string level, string message, string connectionName)
    {
        lock (_lock)
        {
            if (!_disposed)
            {
                // ContinueWith runs even when the previous insert faulted, so one failure doesn't
                // stop later writes. Unwrap makes the new tail the insert task itself.
                _worker = _worker
                    .ContinueWith(_ => dbDataService.InsertLogAsync(level, message, connectionName), TaskScheduler.Default)
                    .Unwrap();
            }
        }

        return Task.CompletedTask;
    }

    public void Dispose()
    {
        lock (_lock)
        {
            _disposed = true;
        }

        // WhenAny wraps the tail so Wait returns once it finishes without rethrowing a fault; a
        // second Dispose just waits on the finished chain.
        Task.WhenAny(_worker).Wait();
    }
}
