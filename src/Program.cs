/*
 * Sets up WinForms rendering, sends unhandled exceptions from the UI thread and from other threads
 * to CrashLog, then runs the main form's message loop until it closes.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace GrabMeViewer
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Failures nothing else catches are logged before the program goes down.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += (s, e) => CrashLog.Write("Unhandled UI exception", e.Exception);
            // ExceptionObject need not be an Exception; the cast then passes null to
            // CrashLog.Write.
            AppDomain.CurrentDomain.UnhandledException += (s, e) => CrashLog.Write("Unhandled exception", e.ExceptionObject as Exception);

            Application.Run(new GrabMeViewer());
        }
    }
}
