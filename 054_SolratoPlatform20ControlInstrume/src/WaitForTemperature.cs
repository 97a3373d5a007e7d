/*
 * Tracks whether the system is waiting for the temperature to settle, notifies subscribers when
 * the wait starts and ends, and is exported through MEF under two interfaces.
 * FireStartWaitingForTemperature stores a continuation and raises StartWaiting, and
 * ContinueWithUnstableTemperature invokes that continuation. FireReadyWaitingForTemperature or
 * Reset ends the wait, raises ReadyWaiting and drops the continuation. Events are posted with
 * BeginInvoke to the dispatcher of the thread that created the instance, so handlers run later on
 * that thread, not inside the firing call.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Threading;
using Solrato.Platform20.Control.Interfaces;

namespace Solrato.Platform20.Control.InstrumentManagement
{
    [Export(typeof(IWaitForTemperature))]
    [Export(typeof(IWaitForTemperatureInternals))]
    public class WaitForTemperature : IWaitForTemperature, IWaitForTemperatureInternals
    {
        readonly Dispatcher _currentUiDispatcher;

        Action _continueHandler;

        public event EventHandler StartWaiting;

        public event EventHandler ReadyWaiting;


        public bool IsWaiting { get; private set; }

        public WaitForTemperature()
        {
            _currentUiDispatcher = Dispatcher.CurrentDispatcher;
        }

        public void ContinueWithUnstableTemperature()
        {
            // Copied to a local so that clearing the field between the null check and the call
            // cannot lead to a null invocation. The waiting state is left unchanged, so the
            // continuation can run more than once.
            var continueHandler = _continueHandler;
            if (continueHandler != null)
            {
                continueHandler();
            }
        }

        protected void OnStartWaiting()
        {
            var eventHandler = StartWaiting;
            if (eventHandler != null)
            {
                _currentUiDispatcher.BeginInvoke(eventHandler, this, new EventArgs());
            }
        }

        protected void OnReadyWaiting()
        {
            var eventHandler = ReadyWaiting;
            if (eventHandler != null)
            {
                _currentUiDispatcher.BeginInvoke(eventHandler, this, new EventArgs());
            }
        }

        public void FireStartWaitingForTemperature(Action continueHandler)
        {
            _continueHandler = continueHandler;
            IsWaiting = true;
            OnStartWaiting();
        }

        public void FireReadyWaitingForTemperature()
        {
            // A second ready signal, or one with no preceding start, raises nothing.
            if (!IsWaiting)
                return;

            IsWaiting = false;
            OnReadyWaiting();
            _continueHandler = null;
        }

        public void Reset()
        {
            if(IsWaiting)
                FireReadyWaitingForTemperature();
            IsWaiting = false;
            _continueHandler = null;
        }
    }
}
