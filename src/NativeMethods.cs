using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace GrabMeViewer
{
    internal static class NativeMethods
    {
        public static readonly IntPtr HWND_TOP = IntPtr.Zero;

        [DllImport("user32.dll", EntryPoint = "SetWindowPos", SetLastError = true)]
        private static extern bool SetWindowPosNative(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);

        /// <summary>
        /// Callers only reorder windows (no move, no size). Without user32 (Mono on X11) the
        /// window is raised through WinForms instead.
        /// </summary>
        public static bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                return SetWindowPosNative(hWnd, hWndInsertAfter, X, Y, cx, cy, uFlags);
            }
            Control window = Control.FromHandle(hWnd);
            // Raising a minimized window under X11 would restore it, which a reorder must not do.
            if (window == null || (window is Form form && form.WindowState == FormWindowState.Minimized)) return false;
            window.BringToFront();
            return true;
        }
    }
}
