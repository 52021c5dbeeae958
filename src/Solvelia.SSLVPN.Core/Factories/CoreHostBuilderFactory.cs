/*
 * Extension methods that register the portable core services in the host container. Every
 * registration is a singleton, so all consumers share one instance. For example, the DbFilePath
 * that PortableStore.Initialize writes into PortableState is the same value the data services and
 * handlers later read. The methods can be applied in any order, but the graph only resolves when
 * all of them are applied: WriteQueueService needs IDbDataService, and the handlers need
 * PortableState and IConnectionStore.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Solvelia.SSLVPN.Core.Portable.Data;
using Solvelia.SSLVPN.Core.Portable.Handler;
using Solvelia.SSLVPN.Core.Portable.Services;
using Solvelia.SSLVPN.Core.States;
using Solvelia.SSLVPN.Core.Stores;
using Solvelia.SSLVPN.Logging.Loggers;
using Solvelia.SSLVPN.Logging.Services;

namespace Solvelia.SSLVPN.Core.Factories;

public static class CoreHostBuilderFactory
{
    /// <summary>
    /// DbDataService keeps one long-lived connection, so as a singleton every queued log write goes
    /// through that same connection.
    /// </summary>
    public static IHostBuilder ConfigurePortableCoreServices(this IHostBuilder hostBuilder) =>
        hostBuilder.ConfigureServices(services => services
            .AddSingleton<IDbDataService, DbDataService>()
            .AddSingleton<IDbAppSettingsService, DbAppSettingsService>()
            .AddSingleton<IAppSettingsHandler, AppSettingsHandler>()
            .AddSingleton<IConnectionHandler, ConnectionHandler>());

    /// <summary>
    /// ConnectionStore must be a singleton because the handler, the connector service and the view
    /// model all read and change the same Connection objects.
    /// </summary>
    public static IHostBuilder ConfigurePortableStores(this IHostBuilder hostBuilder) =>
        hostBuilder.ConfigureServices(services => services
            .AddSingleton<IPortableStore, PortableStore>()
            .AddSingleton<IConnectionStore, ConnectionStore>());

    public static IHostBuilder ConfigurePortableLog(this IHostBuilder hostBuilder) =>
        hostBuilder.ConfigureServices(services => services
            .AddSingleton<IWriteQueueService, WriteQueueService>()
            .AddSingleton<IClientLogger, ClientLogger>());

    /// <summary>
    /// PortableState is registered as its concrete class, so consumers request PortableState
    /// itself.
    /// </summary>
    public static IHostBuilder ConfigurePortableStates(this IHostBuilder hostBuilder) =>
        hostBuilder.ConfigureServices(services => services.AddSingleton<PortableState>());

    /// <summary>
    /// The connector is registered only under IPortableConnectorService, and resolving it returns
    /// one shared instance.
    /// </summary>
    public static IHostBuilder ConfigurePortableServices(this IHostBuilder hostBuilder) =>
        hostBuilder.ConfigureServices(services => services
            .AddSingleton<IPortableAppFunctionsHandler, PortableAppFunctionsHandler>()
            .AddSingleton<IPortableConnectorService, PortableConnectorService>());
}
