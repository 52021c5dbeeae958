/*
 * Keeps the application to one running instance with a named system mutex. A second instance
 * signals a named auto-reset event and gets false so it can exit. The first instance's Listen loop
 * reacts to each signal by showing its window and then running the error action. The expected
 * order is Create, Listen on a background thread, and Release at shutdown.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Threading;
using System.Windows.Threading;

namespace Solvelia.SSLVPN.Core.Utilities;

public static class SingleInstance
{
    private const string EventName = "Solvelia.SSLVPN.Portable.ShowEvent";

    public static bool Create(ref Mutex mutex)
    {
        // Because initiallyOwned is true, the creating thread owns the mutex. Release must run on
        // that thread, or ReleaseMutex throws and the failure is only logged.
        mutex = new Mutex(true, "Solvelia.SSLVPN.Portable.Mutex", out bool createdNew);
        if (createdNew)
        {
            return true;
        }

        mutex.Dispose();
        mutex = null;
        // Opens or creates the shared event. If the first instance isn't waiting yet, the
        // auto-reset event stays signalled until its next wait.
        using var showEvent = new EventWaitHandle(false, EventResetMode.AutoReset, EventName);
        showEvent.Set();
        return false;
    }

    public static void Release(ref Mutex mutex, ILogger logger)
    {
        try
        {
            // Both steps tolerate a null mutex, so releasing after a failed Create does nothing.
            mutex?.ReleaseMutex();
        }
        catch (Exception ex)
        {
            logger?.LogError(ex, "Failed release single instance mutex");
        }

        mutex?.Dispose();
        mutex = null;
    }

    public static void Listen(Dispatcher dispatcher, Action showMainWindow, Action showError)
    {
        using var showEvent = new EventWaitHandle(false, EventResetMode.AutoReset, EventName);
        // WaitOne blocks without a timeout, so this loop never exits on its own and must not run
        // on the UI thread. Each signal releases one wait.
        while (showEvent.WaitOne())
        {
            // Invoke is synchronous, so the window is shown before showError runs.
            dispatcher.Invoke(showMainWindow);
            dispatcher.Invoke(showError);
        }
    }
}
