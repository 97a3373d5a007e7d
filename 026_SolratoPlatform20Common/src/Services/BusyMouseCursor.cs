using System;
using System.Windows.Input;
using System.Windows.Threading;

namespace Solrato.Platform20.Common.Services
{
    /// <summary>
    /// Static state shared by the whole process. The busy cursor set here is reset automatically
    /// once the dispatcher reaches idle.
    /// </summary>
    public static class BusyMouseCursor
    {
        private static bool _isBusyCursorShown;
        private static bool _isDisabledBecauseRunningTest;

        /// <summary>
        /// Turns off all cursor changes permanently for the process. It cannot be undone.
        /// </summary>
        public static void DisableWeAreRunningTests()
        {
            _isDisabledBecauseRunningTest = true;
        }

        /// <summary>
        /// Shows the busy arrow mouse cursor.
        /// </summary>
        public static void Show()
        {
            ShowBusyMouseCursor(true, false);
        }

        /// <summary>
        /// Shows the busy arrow and pointer mouse cursors.
        /// </summary>
        /// <summary>
        /// Takes the busy cursor away at once instead of when the application is next idle.
        /// </summary>
        public static void Hide()
        {
            ShowBusyMouseCursor(false, false);
        }

        public static void ShowWithPointer()
        {
            ShowBusyMouseCursor(true, true);
        }

        private static void ShowBusyMouseCursor(bool isBusy, bool withPointer)
        {
            if (_isDisabledBecauseRunningTest)
            {
                return;
            }

            // Ignores calls that do not change the state, so repeated Show calls create only one
            // reset timer.
            if (isBusy == _isBusyCursorShown)
            {
                return;
            }

            _isBusyCursorShown = isBusy;
            var cursor = withPointer ? Cursors.AppStarting : Cursors.Wait;

            try
            {
                // Setting the override requires the UI thread. The failure below is caught and
                // ignored.
                Mouse.OverrideCursor = isBusy ? cursor : null;
            }
            catch (InvalidOperationException)
            {
                // In some cases setting the cursor fails with "An InvokeRequired call was demanded from a thread that cannot provide an invoker.".
            }
            if (_isBusyCursorShown)
            {
                //Use a dispatcher timer to set busy cursor to false once the dispatcher is idle again. 
                //See http://stackoverflow.com/questions/5203707/mouse-override-revert-to-default-on-idle
                new DispatcherTimer(TimeSpan.FromSeconds(0),
                    DispatcherPriority.ApplicationIdle,
                    (o, args) => DispatcherTimer_Tick(o, withPointer),
                    Dispatcher.CurrentDispatcher);
            }
        }

        private static void DispatcherTimer_Tick(object sender, bool withPointer)
        {
            var dt = sender as DispatcherTimer;
            if (dt == null)
            {
                return;
            }

            ShowBusyMouseCursor(false, withPointer);
            // Stopped after one tick, so the cursor is reset only once per busy period.
            dt.Stop();
        }
    }
}
