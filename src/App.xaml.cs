/*
 * Starts the application with MainControl as the root visual. When no debugger is attached,
 * unhandled exceptions are marked handled and turned into a JavaScript error in the hosting page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace KrestikNolik
{
    public partial class App : Application
    {
        public App()
        {
            this.Startup += this.OnStartup;
            this.Exit += this.OnExit;
            this.UnhandledException += this.Application_UnhandledException;
            InitializeComponent();
        }
        private void OnStartup(object sender, StartupEventArgs e)
        {
            this.RootVisual = new MainControl();
        }
        private void OnExit(object sender, EventArgs e)
        {
        }
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (!System.Diagnostics.Debugger.IsAttached)
            {
                e.Handled = true;
                try
                {
                    string errorMsg = e.ExceptionObject.Message + "\\n" + e.ExceptionObject.StackTrace;
                    // Quotes and CRLF breaks are escaped so the text stays inside the
                    // double-quoted JavaScript string built below. Any failure while reporting is
                    // swallowed.
                    errorMsg = errorMsg.Replace("\"", "\\\"").Replace("\r\n", "\\n");
                    System.Windows.Browser.HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight 2 Application: " + errorMsg + "\");");
                }
                catch(Exception)
                {
                }
            }
        }
    }
}
