/*
 * Lets the connector be resolved with hosted-service start and stop methods.
 */
using Microsoft.Extensions.Hosting;

namespace Solvelia.SSLVPN.Core.Portable.Services;

public interface IPortableConnectorService : IHostedService
{
}
