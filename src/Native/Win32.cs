using System;
using System.Runtime.InteropServices;

namespace Native
{
    /// <summary>
    /// user32 declarations for finding the running instance's window and marking it.
    /// </summary>
    public static class Win32
    {
        /// <summary>
        /// Return 0 to stop the enumeration.
        /// </summary>
        public delegate int EnumWindowsProc(IntPtr hWnd, int lParam);

        [DllImport("user32.dll")]
        public static extern IntPtr GetDesktopWindow();

        [DllImport("user32.dll")]
        public static extern bool EnumChildWindows(IntPtr hWndParent, EnumWindowsProc lpEnumFunc, IntPtr lParam);

        /// <summary>
        /// Returns 0 when the window does not hold the property.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "GetPropW")]
        public static extern int GetProp(IntPtr hWnd, string lpString);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "SetPropW")]
        public static extern bool SetProp(IntPtr hWnd, string lpString, int hData);
    }
}
