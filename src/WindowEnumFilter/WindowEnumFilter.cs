/*
 * Supplies a child-window filter callback, matching the enumeration's filter delegate, that keeps
 * only windows carrying the named property.
 */
namespace WindowEnumFilter
{
    using System;
    using Native;

    internal sealed class WindowEnumFilter
    {
        private string property;
        public WindowEnumFilter(string property)
        {
            this.property = property;
        }

        public void WindowFilterHandler(IntPtr hWnd, ref bool include)
        {
            // A zero result, whether the property is missing or holds zero, excludes the window;
            // include is never set back to true.
            if (Win32.GetProp(hWnd, this.property) == 0)
            {
                include = false;
            }
        }
    }
}
