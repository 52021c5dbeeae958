/*
 * Returns the local computer name from Environment.MachineName.
 */
namespace Solvelia.SSLVPN.Utilities;

public static class SystemInformationUtility
{
    public static string GetMachineName() => Environment.MachineName;
}
