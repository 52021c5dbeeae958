/*
 * Writes the shared PortableState. Initialize points DbFilePath at Portable.db beside the
 * executable and resets both flags to false, so it must run before anything builds a connection
 * string from the path.
 */
using Solvelia.SSLVPN.Core.States;

namespace Solvelia.SSLVPN.Core.Stores;

public class PortableStore(PortableState portableState) : IPortableStore
{
    public void Initialize()
    {
        portableState.DbFilePath = Path.Combine(AppContext.BaseDirectory, "Portable.db");
        portableState.DbExists = false;
        portableState.IsEncrypted = false;
    }

    public void SetDbExists(bool dbExists) => portableState.DbExists = dbExists;

    public void SetIsEncrypted(bool isEncrypted) => portableState.IsEncrypted = isEncrypted;
}
