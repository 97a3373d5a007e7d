/*
 * Exposes Windows Forms screen information to WPF code, converting each screen's bounds and
 * working area from a System.Drawing.Rectangle into a System.Windows.Rect. Instances come only
 * from AllScreens or GetScreenFor, which finds the monitor holding a window through its native
 * handle.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Interop;

namespace Solrato.Platform20.Common.Resources.DialogService
{
    /// <summary>
    /// Wraps System.Windows.Forms.Screen and replaces System.Drawing.Rectangle with System.Windows.Rect
    /// </summary>
    public class SystemScreen
    {
        private readonly System.Windows.Forms.Screen _screen;

        public static Window WindowForTest { get; set; }

        public static IEnumerable<SystemScreen> AllScreens()
        {
            return System.Windows.Forms.Screen.AllScreens.Select(screen => new SystemScreen(screen));
        }

        public static SystemScreen GetScreenFor(Window window)
        {
            // When WindowForTest is set it replaces every window passed in, so all lookups report
            // that window's screen.
            if (WindowForTest != null)
                window = WindowForTest;

            return new SystemScreen(System.Windows.Forms.Screen.FromHandle(new WindowInteropHelper(window).Handle));
        }

        private SystemScreen(System.Windows.Forms.Screen screen)
        {
            _screen = screen;
        }

        public Rect Bounds { get { return ConvertToRect(_screen.Bounds); } }

        public Rect WorkingArea { get { return ConvertToRect(_screen.WorkingArea); } }

        private static Rect ConvertToRect(System.Drawing.Rectangle value)
        {
            // Coordinates are copied unchanged from the Forms rectangle.
            return new Rect(value.X, value.Y, value.Width, value.Height);
        }
    }
}
