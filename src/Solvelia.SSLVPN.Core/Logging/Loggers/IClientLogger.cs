/*
 * Logging contract taking a message and the connection name it belongs to; an empty name means no
 * connection.
 */
namespace Solvelia.SSLVPN.Logging.Loggers;

public interface IClientLogger
{
    Task LogInfo(string message, string connectionName);
    Task LogWarning(string message, string connectionName);
}
