/*
 * Startup routine contract: asynchronous initialization, then synchronous teardown at application
 * exit.
 */
using System.Threading.Tasks;

namespace Solvelia.SSLVPN.AppStartPortable.Initializers
{
    internal interface IInitializer
    {
        #region == Public Methods ==

        Task InitializeAsync();
        void Dispose();
        #endregion
    }
}
