/*
 * Holds the startup mode chosen from the command line and, when parsing fails, the joined error
 * text.
 */
namespace Solvelia.SSLVPN.Core.ComandLine;

public class CliOptions
{
    public StartupType Startup { get; set; }
    public string ErrorMessage { get; set; }
}
