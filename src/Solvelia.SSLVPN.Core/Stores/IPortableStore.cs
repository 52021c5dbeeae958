/*
 * Sets fields of the shared PortableState.
 */
namespace Solvelia.SSLVPN.Core.Stores;

public interface IPortableStore
{
    void Initialize();
    void SetDbExists(bool dbExists);
    void SetIsEncrypted(bool isEncrypted);
}
