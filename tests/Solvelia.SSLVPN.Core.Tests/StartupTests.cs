/*
 * Integration tests that build a host from all the portable core registrations and resolve real
 * singletons. They use real files in the test output folder: Portable.db for settings and
 * connections, and Logs.db for log rows. They cover argument parsing, loading settings and
 * connections from a hand-made portable database, and how queued log writes behave around
 * disposal.
 */
using Dapper;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Solvelia.SSLVPN.Core.ComandLine;
using Solvelia.SSLVPN.Core.Factories;
using Solvelia.SSLVPN.Core.Portable.Data;
using Solvelia.SSLVPN.Core.Portable.Handler;
using Solvelia.SSLVPN.Core.Stores;
using Solvelia.SSLVPN.Logging.Loggers;
using Solvelia.SSLVPN.Logging.Services;

namespace Solvelia.SSLVPN.Core.Tests;

public class StartupTests
{
    /// <summary>
    /// xUnit creates the class for every test, so each test gets its own host and fresh singletons.
    /// The host is built but never started.
    /// </summary>
    private readonly IServiceProvider _services = Host.CreateDefaultBuilder()
        .ConfigurePortableCoreServices()
        .ConfigurePortableStores()
        .ConfigurePortableLog()
        .ConfigurePortableStates()
        .ConfigurePortableServices()
        .Build().Services;

    private T Get<T>() => _services.GetRequiredService<T>();

    /// <summary>
    /// Returns an unopened connection that Dapper opens and closes around each call; SQLite creates
    /// the file if it's missing.
    /// </summary>
    private static SqliteConnection Open(string database) => new($"Data Source={Path.Combine(AppContext.BaseDirectory, database)}");

    [Fact]
    public async Task NoArgumentsStartDefaultAndUnknownOptionIsRefused()
    {
        // Empty arguments parse successfully, and Startup keeps its default value of Default.
        Assert.Equal(StartupType.Default, (await CommandLineParserFactory.Create().ParseAsync([])).Startup);

        // CliOptions declares no options, so any option fails to parse and the token appears in
        // the error text.
        var options = await CommandLineParserFactory.Create().ParseAsync(["--bogus"]);
        Assert.Equal(StartupType.Exception, options.Startup);
        Assert.Contains("bogus", options.ErrorMessage);
    }

    [Fact]
    public async Task StartupLoadsSettingsAndConnectionsOfPortableDb()
    {
        var handler = Get<IPortableAppFunctionsHandler>();
        // Pools are cleared first so no pooled connection holds Portable.db open during deletion.
        // File.Delete doesn't throw when the file is absent.
        await handler.CloseDbAsync();
        File.Delete(Path.Combine(AppContext.BaseDirectory, "Portable.db"));
        // Sets DbFilePath on the PortableState instance that every other resolved service shares.
        Get<IPortableStore>().Initialize();
        Assert.False(handler.DbFileExists());

        // Creates the file and the AppSettings table by hand with one row: IsSecure 'False',
        // MinimizedStartup 1, Theme 'Dark', BlockShutdown 1.
        Open("Portable.db").Execute("CREATE TABLE AppSettings(IsSecure TEXT, MinimizedStartup INTEGER, Theme TEXT, BlockShutdown INTEGER);" +
            "INSERT INTO AppSettings VALUES ('False', 1, 'Dark', 1)");
        Assert.True(handler.DbFileExists());
        Assert.Equal("False", Get<IDbAppSettingsService>().GetSettings().IsSecure);
        // Runs after AppSettings already exists, so IF NOT EXISTS keeps that row and only adds
        // Connections.
        await handler.InitializeDbAsync();
        Open("Portable.db").Execute("INSERT INTO Connections VALUES ('Office', 'office.vpn'), ('Home', 'home.vpn')");

        var appSettingsHandler = Get<IAppSettingsHandler>();
        // The one row fills both settings objects, and the integer 1 maps to true for both flags.
        appSettingsHandler.Initialize();
        Assert.True(appSettingsHandler.Settings.MinimizedStartup);
        Assert.Equal("Dark", appSettingsHandler.Settings.Theme);
        Assert.True(appSettingsHandler.SystemSettings.BlockShutdown);

        var connectionStore = Get<IConnectionStore>();
        // The test expects insertion order, Office then Home; nothing is connected because the
        // table has no IsConnected column.
        await connectionStore.IntializeConnectionsAsync(await Get<IConnectionHandler>().InitializeConnectionsAsync());
        Assert.Equal(["Office", "Home"], connectionStore.Connections.Select(connection => connection.Name));
        Assert.False(connectionStore.AnyConnected());
        // Sets the flag on the store's shared object, which DisconnectFromAllAsync then clears.
        connectionStore.Connections.Last().IsConnected = true;
        Assert.True(connectionStore.AnyConnected());
        await Get<IConnectionHandler>().DisconnectFromAllAsync();
        Assert.False(connectionStore.AnyConnected());

        // GetSettings opens a fresh connection on each call, so a change written through another
        // connection is read back.
        Open("Portable.db").Execute("UPDATE AppSettings SET IsSecure = 'True'");
        Assert.Equal("True", Get<IDbAppSettingsService>().GetSettings().IsSecure);
    }

    [Fact]
    public async Task LogRowReachesLogsDbAfterQueueIsDisposedTwice()
    {
        var dbDataService = Get<IDbDataService>();
        var logger = Get<IClientLogger>();
        var message = $"Disconnected {Guid.NewGuid()}";
        // Creates the Logs table, then keeps the shared connection open for the queued insert.
        await dbDataService.CreateDatabaseAsync();
        await dbDataService.OpenConnectionAsync();
        // Returns once the row is queued; the insert runs later on the thread pool.
        await logger.LogWarning(message, "Office");
        // Both calls resolve the same singleton the logger uses. The first closes the queue and
        // waits for the Office insert; the second finds the chain already finished.
        Get<IWriteQueueService>().Dispose();
        Get<IWriteQueueService>().Dispose();
        // Enqueued after disposal, so it is dropped and no "Dropped" row is written.
        await logger.LogInfo(message, "Dropped");
        await dbDataService.CloseConnectionAsync();

        // Filtering on this run's unique message ignores rows left in Logs.db by earlier runs;
        // exactly one Warning row for Office is expected.
        var rows = Open("Logs.db").Query<(string, string)>("SELECT Level, Connection FROM Logs WHERE Message = @message", new { message });
        Assert.Equal([("Warning", "Office")], rows);
    }
}
