namespace Solrato.Platform20.Control.InstrumentManagement
{
    using System;
    using System.Windows.Threading;

    /// <summary>
    /// Wraps the WPF dispatcher timer class and allows for the use of that component without precise reference.
    /// </summary>
    internal class MyDispatcherTimer : DispatcherTimer, IDispatcherTimer
    {
        #region IDispatcherTimer Members

        /// <summary>
        /// Forwards the interface event to the DispatcherTimer Tick, so handlers added through
        /// either run on the dispatcher thread.
        /// </summary>
        event EventHandler IDispatcherTimer.Tick
        {
            add { this.Tick += value; }
            remove { this.Tick -= value; }
        }

        TimeSpan IDispatcherTimer.Interval
        {
            get { return this.Interval; }
            set { this.Interval = value; }
        }

        bool IDispatcherTimer.IsEnabled
        {
            get { return this.IsEnabled; }
            set { this.IsEnabled = value; }
        }

        /// <summary>
        /// Explicit implementations keep the interface usable while the base members stay reachable
        /// through the concrete type.
        /// </summary>
        void IDispatcherTimer.Start()
        {
            this.Start();
        }

        void IDispatcherTimer.Stop()
        {
            this.Stop();
        }
        #endregion
    }
}
