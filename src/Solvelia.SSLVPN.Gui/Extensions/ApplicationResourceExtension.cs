/*
 * Looks up an error's text in the GUI's Strings.xaml by the enum name, for example the key
 * ClientIsAlreadyRunning. Each call loads a new dictionary.
 */
using Solvelia.SSLVPN.Enumerations;
using System;
using System.Windows;

namespace Solvelia.SSLVPN.Gui.Extensions;

public static class ApplicationResourceExtension
{
    public static string GetErrorString(ErrorCode errorCode) =>
        (string)new ResourceDictionary { Source = new Uri("pack://application:,,,/Solvelia.SSLVPN.Gui;component/Resources/Strings.xaml") }[errorCode.ToString()];
}
