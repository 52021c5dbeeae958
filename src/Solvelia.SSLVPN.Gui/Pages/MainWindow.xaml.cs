/*
 * Builds the window from XAML and binds it to the injected view model.
 */
using System.Windows;

namespace Solvelia.SSLVPN.Gui.Pages;

public partial class MainWindow : Window
{
    public MainWindow(PortableMainWindowVm portableMainWindowVm)
    {
        InitializeComponent();
        DataContext = portableMainWindowVm;
    }
}
