/*
 * Logs the message of any exception left unhandled on the UI dispatcher and marks it handled, so
 * the application keeps running.
 */
using System;
using System.Windows;
using NS_FavLinks;

namespace NS_FavLinks 
{
    public partial class App : Application
    {
        void Application_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            FavLinks_DAL.ErrorWriter.WriteError("App Unhandled Error", e.Exception.Message.ToString(), "");
            e.Handled = true;
        }
    }
}
