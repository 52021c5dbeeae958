/*
 * Picks the initializer for the parsed startup type; with only a default branch, every option set
 * yields a DefaultInitializer over the built host.
 */
using Microsoft.Extensions.Hosting;
using Solvelia.SSLVPN.AppStartPortable.Initializers;
using Solvelia.SSLVPN.Core.ComandLine;

namespace Solvelia.SSLVPN.AppStartPortable.Factories
{
    internal sealed class InitializerFactory
    {
        public static IInitializer CreateInitializer(IHost host, CliOptions options)
        {
            switch (options.Startup)
            {
                default:
                    return new DefaultInitializer(host);
            }
        }
    }
}
