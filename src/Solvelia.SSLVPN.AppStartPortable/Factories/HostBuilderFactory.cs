/*
 * Builds the portable client's generic host. CreateBuilder starts from Host.CreateDefaultBuilder
 * and applies a fixed chain of configuration extensions, two of which are defined here. Every
 * startup type receives the same chain.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Solvelia.SSLVPN.Core.Factories;
using Solvelia.SSLVPN.Core.ComandLine;
using Solvelia.SSLVPN.Gui.Factories;
using Solvelia.SSLVPN.Gui.Pages.TrayIcon;
using System.Windows;

namespace Solvelia.SSLVPN.AppStartPortable.Factories
{
    internal static class HostBuilderFactory
    {
        #region == Private Methods ==

        private static IHostBuilder ConfigureStartupServices(this IHostBuilder hostBuilder) =>
            hostBuilder
                .ConfigureServices((context, services) =>
                {
                    // Registered as a singleton, so every resolution, such as the one in the
                    // initializer's ShowMainWindow, returns one shared tray icon service.
                    services.AddSingleton<PortableTrayIconService>();
                });

        private static IHostBuilder ConfigurePortableEventLogger(this IHostBuilder hostBuilder) =>
            hostBuilder
                .ConfigureLogging((hostingContext, logging) =>
                {
                    // Removes the providers the default builder added, and keeps only Error and
                    // above for any providers that later steps add.
                    logging.ClearProviders();
                    logging.SetMinimumLevel(LogLevel.Error);
                });

        /// <summary>
        /// Order matters where registrations overlap: ConfigureServices callbacks run in chain
        /// order at Build, and resolving a single service returns its last registration.
        /// </summary>
        private static IHostBuilder CreateDefaultBuilder(StartupEventArgs args) =>
            Host.CreateDefaultBuilder(args.Args)
                .ConfigurePortableEventLogger()
                .ConfigurePortableCoreServices()
                .ConfigurePortableStores()
                .ConfigurePortableLog()
                .ConfigureStartupServices()
                .ConfigureStates()
                .ConfigurePortablePages()
                .ConfigureStores()
                .ConfigurePortableStates()
                .ConfigurePortableServices()
                .ConfigurePortableMainWindow()
                .ConfigurePortableSettingsTabs()
                .ConfigureCloudTabs()
                .ConfigureInformationTabs();

        #endregion

        #region == Public Methods ==

        public static IHostBuilder CreateBuilder(this CliOptions options, StartupEventArgs args)
        {
            // There is only a default branch, so the startup type does not change the builder.
            switch (options.Startup)
            {
                default:
                    return CreateDefaultBuilder(args);
            }
        }

        #endregion
    }
}
