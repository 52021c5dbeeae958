/*
 * Registers GUI state, store, view model and main window as singletons, so one window and one view
 * model live for the whole application. The last three methods register nothing and return the
 * builder unchanged.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Solvelia.SSLVPN.Gui.Pages;
using Solvelia.SSLVPN.Gui.Stores;

namespace Solvelia.SSLVPN.Gui.Factories;

public static class GuiHostBuilderFactory
{
    public static IHostBuilder ConfigureStates(this IHostBuilder hostBuilder) =>
        hostBuilder.ConfigureServices(services => services.AddSingleton<SettingsState>());

    /// <summary>
    /// ApplicationStore depends on SettingsState, so ConfigureStates must be applied too.
    /// </summary>
    public static IHostBuilder ConfigureStores(this IHostBuilder hostBuilder) =>
        hostBuilder.ConfigureServices(services => services.AddSingleton<ApplicationStore>());

    /// <summary>
    /// The view model reads PortableState and IsPortable in its constructor. Because it is a
    /// singleton, Title and DbState are fixed at first resolution and later state changes don't
    /// show.
    /// </summary>
    public static IHostBuilder ConfigurePortablePages(this IHostBuilder hostBuilder) =>
        hostBuilder.ConfigureServices(services => services.AddSingleton<PortableMainWindowVm>());

    /// <summary>
    /// MainWindow takes the view model, so both come from the same container.
    /// </summary>
    public static IHostBuilder ConfigurePortableMainWindow(this IHostBuilder hostBuilder) =>
        hostBuilder.ConfigureServices(services => services.AddSingleton<MainWindow>());

    public static IHostBuilder ConfigurePortableSettingsTabs(this IHostBuilder hostBuilder) => hostBuilder;

    public static IHostBuilder ConfigureCloudTabs(this IHostBuilder hostBuilder) => hostBuilder;

    public static IHostBuilder ConfigureInformationTabs(this IHostBuilder hostBuilder) => hostBuilder;
}
