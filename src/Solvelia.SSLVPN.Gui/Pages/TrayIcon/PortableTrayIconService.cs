/*
 * Shows a Windows Forms tray icon. Its Open item and a double-click bring the main window back,
 * and its Exit item shuts down the WPF application.
 */
using Solvelia.SSLVPN.Gui.Stores;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Solvelia.SSLVPN.Gui.Pages.TrayIcon;

public class PortableTrayIconService(ApplicationStore applicationStore) : IDisposable
{
    private readonly NotifyIcon _notifyIcon = new() { Icon = SystemIcons.Application, Text = "Solvelia VPN Client (Portable)" };

    public void ShowTrayIcon()
    {
        // Each call builds a new menu and adds another DoubleClick handler.
        _notifyIcon.ContextMenuStrip = new ContextMenuStrip();
        _notifyIcon.ContextMenuStrip.Items.Add("Open", null, (_, _) => applicationStore.ShowMainWindow());
        _notifyIcon.ContextMenuStrip.Items.Add("Exit", null, (_, _) => System.Windows.Application.Current.Shutdown());
        _notifyIcon.DoubleClick += (_, _) => applicationStore.ShowMainWindow();
        _notifyIcon.Visible = true;
    }

    /// <summary>
    /// Disposing the NotifyIcon removes it from the notification area.
    /// </summary>
    public void Dispose() => _notifyIcon.Dispose();
}
