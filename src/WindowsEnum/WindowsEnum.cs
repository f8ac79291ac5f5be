/*
 * Collects the handles of a parent window's children through a native enumeration callback,
 * letting an optional filter drop each handle before it is stored.
 */
namespace WindowsEnum
{
    using System;
    using System.Collections.Generic;
    using Native;

    internal sealed class WindowsEnum
    {
        public delegate void WindowFilterHandler(IntPtr hWnd, ref bool include);
        private List<IntPtr> winEnumList;
        private WindowFilterHandler filterHandler;

        public WindowsEnum(WindowFilterHandler filterHandler)
            : this()
        {
            this.filterHandler = filterHandler;
        }

        public WindowsEnum()
        {
        }

        public List<IntPtr> Enumerate(IntPtr parent)
        {
            // A fresh list on each call keeps earlier results out; OnWindowEnum fills it while the
            // native call runs.
            winEnumList = new List<IntPtr>();
            Win32.EnumChildWindows(parent, new Win32.EnumWindowsProc(OnWindowEnum), IntPtr.Zero);
            return winEnumList;
        }

        private int OnWindowEnum(IntPtr hWnd, int lParam)
        {
            // Windows are kept by default, so with no filter every child is returned.
            bool include = true;

            if (filterHandler != null)
            {
                this.filterHandler(hWnd, ref include);
            }

            if (include)
            {
                winEnumList.Add(hWnd);
            }

            // return value of 0 will stop enumeration.
            return 1;
        }
    }
}
