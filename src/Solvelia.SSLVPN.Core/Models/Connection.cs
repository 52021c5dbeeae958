/*
 * A saved VPN connection; IsConnected is runtime state and has no column in the Connections table.
 */
namespace Solvelia.SSLVPN.Models;

public class Connection
{
    public string Name { get; set; }
    public string Server { get; set; }
    public bool IsConnected { get; set; }
}
