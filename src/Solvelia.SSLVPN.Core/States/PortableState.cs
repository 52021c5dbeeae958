/*
 * Shared mutable database state: file path, whether the file exists, and whether it is encrypted.
 */
namespace Solvelia.SSLVPN.Core.States;

public class PortableState
{
    public string DbFilePath { get; set; }
    public bool DbExists { get; set; }
    public bool IsEncrypted { get; set; }
}
