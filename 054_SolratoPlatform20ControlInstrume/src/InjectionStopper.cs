/*
 * Exposes stop, pause and resume control of the current injection through whichever
 * InjectionStopManager is attached, and re-raises the manager's four change events on the UI
 * dispatcher. PrepareForRunType chooses the stoppable injection types and whether pausing is
 * allowed for a run type. UpdateStopManager pushes those settings to the manager both when the run
 * type changes and when a new manager is attached, so the two calls may come in either order.
 * While no manager is attached, every query returns a disabled or empty value and every command
 * does nothing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Threading;

using Solrato.Platform20.Control.MethodRun;
using Solrato.Platform20.Control.MethodRun.Instrument;
using Solrato.Platform20.Control.Interfaces;

using MR = Solrato.Platform20.Control.MethodRun;

namespace Solrato.Platform20.Control.InstrumentManagement
{
    public class InjectionStopper : IInjectionStopper
    {
        private InjectionStopManager _stopManager;
        private Dispatcher _currentUiDispatcher;
        private List<string> _stoppableInjectionTypes = new List<string>();
        private bool _allowPause;

        /// <summary>
        /// The setter unsubscribes from the old manager before switching and subscribes to the new
        /// one after it, so at most one manager feeds the events. Setting null detaches the current
        /// manager.
        /// </summary>
        internal InjectionStopManager StopManager
        {
            get
            {
                return _stopManager;
            }
            set
            {
                // Assigning the same manager again returns early; otherwise its handlers would be
                // attached a second time and each event would be relayed twice.
                if(value == _stopManager)
                    return;
                if(_stopManager != null)
                {
                    _stopManager.StopEnabledChanged -= _stopManager_StopEnabledChanged;
                    _stopManager.PauseEnabledChanged -= _stopManager_PauseEnabledChanged;
                    _stopManager.ResumeEnabledChanged -= _stopManager_ResumeEnabledChanged;
                    _stopManager.InjectionChanged -= _stopManager_InjectionChanged;
                }

                _stopManager = value;
                // The new manager receives the current run-type settings before its events are
                // hooked up.
                UpdateStopManager();

                if(_stopManager != null)
                {
                    _stopManager.StopEnabledChanged += _stopManager_StopEnabledChanged;
                    _stopManager.PauseEnabledChanged += _stopManager_PauseEnabledChanged;
                    _stopManager.ResumeEnabledChanged += _stopManager_ResumeEnabledChanged;
                    _stopManager.InjectionChanged += _stopManager_InjectionChanged;

                }
            }
        }


        internal InjectionStopper(Dispatcher dispatcher) : base()
        {
            _currentUiDispatcher = dispatcher;
        }

        public event EventHandler<EventArgs> StopEnabledChanged;
        public event EventHandler<EventArgs> PauseEnabledChanged;
        public event EventHandler<EventArgs> ResumeEnabledChanged;
        public event EventHandler<EventArgs> InjectionChanged;

        #region IInjectionStopper Members
        public bool StopEnabled
        {
            get { return _stopManager?.StopEnabled ?? false; }
        }

        public bool PauseEnabled
        {
            get { return _stopManager?.PauseEnabled ?? false; }
        }
        public bool ResumeEnabled
        {
            get { return _stopManager?.ResumeEnabled ?? false; }
        }

        public string InjectionName
        {
            get
            {
                return _stopManager?.InjectionName ?? ""; ;
            }
        }

        /// <summary>
        /// Converts the manager's PauseTimeout, in seconds, into a TimeSpan; with no manager
        /// attached it reports 120 seconds.
        /// </summary>
        public TimeSpan PauseAutomaticStopTime { get => TimeSpan.FromSeconds(_stopManager?.PauseTimeout ?? 120);}

        public void StopInjection()
        {
            _stopManager?.StopInjection();
        }
        public void PauseInjection()
        {
            _stopManager?.PauseInjection();
        }

        public void ResumeInjection()
        {
            _stopManager?.ResumeInjection();
        }

        #endregion

        /// <summary>
        /// The handler is captured at the time of the call and posted with BeginInvoke, so
        /// subscribers run later on the dispatcher thread rather than on the manager's thread. When
        /// no dispatcher was given, events are dropped.
        /// </summary>
        private void RelayEvent(EventHandler<EventArgs> handler)
        {
            if(handler != null && _currentUiDispatcher != null)
            {
                _currentUiDispatcher.BeginInvoke(handler, this, EventArgs.Empty);
            }
        }

        private void _stopManager_StopEnabledChanged(object sender, EventArgs e)
        {
            RelayEvent(StopEnabledChanged);
        }
        private void _stopManager_PauseEnabledChanged(object sender, EventArgs e)
        {
            RelayEvent(PauseEnabledChanged);
        }
        private void _stopManager_ResumeEnabledChanged(object sender, EventArgs e)
        {
            RelayEvent(ResumeEnabledChanged);
        }


        private void _stopManager_InjectionChanged(object sender, EventArgs e)
        {
            RelayEvent(InjectionChanged);
        }

        internal void PrepareForRunType(Control.Interfaces.InstrumentActivityQueue.MethodRunType runType)
        {
            // The old settings are cleared first so each call starts from no stoppable types and
            // no pausing.
            _stoppableInjectionTypes.Clear();
            _allowPause = false;

            // Method builder and Mdl runs get the method builder stoppable types but no pausing.
            if (runType == Control.Interfaces.InstrumentActivityQueue.MethodRunType.MethodBuilder ||
                runType == Control.Interfaces.InstrumentActivityQueue.MethodRunType.Mdl)
            {
                _stoppableInjectionTypes.AddRange(InjectionStopManager.StoppableMethodBuilderInjectionTypes);
            }
            else if (runType == Control.Interfaces.InstrumentActivityQueue.MethodRunType.Immobilization) // Immobilization
            {
                // Immobilization and interactive runs also allow pausing; any other run type, such
                // as service or tool runs, ends with no stoppable types and no pausing.
                _stoppableInjectionTypes.AddRange(InjectionStopManager.StoppableImmobilizationInjectionTypes);
                _allowPause = true;
            }
            else if (runType == Control.Interfaces.InstrumentActivityQueue.MethodRunType.InteractiveRun) // Interactive
            {
                _stoppableInjectionTypes.AddRange(InjectionStopManager.StoppableInteractiveRunInjectionTypes);
                _allowPause = true;
            }

            UpdateStopManager();
        }


        private void UpdateStopManager()
        {
            // Both the stoppable types and the pause permission are applied only when a manager is
            // attached; otherwise the StopManager setter applies them later.
            _stopManager?.SetStoppableInjectionTypes(_stoppableInjectionTypes);
            if (_stopManager != null)
                _stopManager.AllowInjectPause = _allowPause;
        }
    }
}
