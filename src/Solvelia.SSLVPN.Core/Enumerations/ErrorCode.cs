/*
 * Error keys; the GUI uses each name as-is as a string resource key.
 */
namespace Solvelia.SSLVPN.Enumerations;

public enum ErrorCode
{
    ClientIsAlreadyRunning
}
