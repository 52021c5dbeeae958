/*
 * Startup modes: Default for a normal run, and Exception when argument parsing failed.
 */
namespace Solvelia.SSLVPN.Core.ComandLine;

public enum StartupType
{
    Default,
    Exception
}
