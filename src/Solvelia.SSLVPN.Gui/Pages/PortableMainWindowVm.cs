/*
 * View model for the main window. Title and DbState are computed once in the constructor, while
 * Connections reads the store's current list on each access. It subscribes to
 * SystemConnectionsLoaded so bindings re-read the list. Dispose unsubscribes, since the singleton
 * store would otherwise keep referencing this object.
 */
using Solvelia.SSLVPN.Core.States;
using Solvelia.SSLVPN.Core.Stores;
using Solvelia.SSLVPN.Gui.Stores;
using Solvelia.SSLVPN.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Solvelia.SSLVPN.Gui.Pages;

public class PortableMainWindowVm : INotifyPropertyChanged, IDisposable
{
    private readonly IConnectionStore _connectionStore;

    public PortableMainWindowVm(ApplicationStore applicationStore, PortableState portableState, IConnectionStore connectionStore)
    {
        Title = applicationStore.IsPortable ? "Solvelia VPN Client (Portable)" : "Solvelia VPN Client";
        // For example, DbExists true and IsEncrypted false gives "Database loaded"; a missing
        // database takes precedence over the encrypted flag.
        DbState = !portableState.DbExists ? "No database found" : portableState.IsEncrypted ? "Database is encrypted" : "Database loaded";
        _connectionStore = connectionStore;
        _connectionStore.SystemConnectionsLoaded += OnSystemConnectionsLoaded;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public string Title { get; }
    public string DbState { get; }
    public IEnumerable<Connection> Connections => _connectionStore.Connections;

    public void Dispose() => _connectionStore.SystemConnectionsLoaded -= OnSystemConnectionsLoaded;

    /// <summary>
    /// Tells bindings to re-read Connections; a single connection's IsConnected change raises
    /// nothing here.
    /// </summary>
    private void OnSystemConnectionsLoaded(object sender, EventArgs e) =>
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Connections)));
}
