/*
 * Holds a buffer's selector option, position and running buffer name, and raises
 * BufferStateChanged through the UI event relay with all three values whenever one of them
 * changes. Nothing is raised while EnableEvents is false. Switching EnableEvents on raises one
 * event with the current values so that listeners catch up. A change of selector option or
 * position clears the running buffer name unless IsRunningBufferDefinedInThisRun is set.
 */
using System;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrument;
using Solrato.Platform20.Control.InstrumentManagement.Internals;

namespace Solrato.Platform20.Control.InstrumentManagement
{
    internal class InstrumentBuffer : IInstrumentBuffer, IBuffer
    {
        /// <summary>
        /// Relay through which BufferStateChanged is raised, instead of invoking the handlers
        /// directly.
        /// </summary>
        readonly IUiEventRelay _useRelay;

        public event EventHandler<BufferStateChangedEventArgs> BufferStateChanged;

        private bool _enableEvents;

        private BufferSelectorOption _bufferSelectorOption;
        private BufferPosition _bufferPosition;
        private string _runningBufferName = "";

        public BufferSelectorOption SelectorOption
        {
            get => _bufferSelectorOption;
            internal set
            {
                // Setting the same value raises no event and leaves the running buffer name as it
                // is.
                if (_bufferSelectorOption == value)
                {
                    return;
                }

                _bufferSelectorOption = value;

                if (!IsRunningBufferDefinedInThisRun)
                {
                    _runningBufferName = "";
                }

                OnBufferStateChanged();
            }
        }

        public BufferPosition Position
        {
            get => _bufferPosition;
            internal set
            {
                if (_bufferPosition == value)
                {
                    return;
                }

                _bufferPosition = value;

                if (!IsRunningBufferDefinedInThisRun)
                {
                    _runningBufferName = "";
                }

                OnBufferStateChanged();
            }
        }

        public string RunningBufferName
        {
            get => _runningBufferName;
            internal set
            {
                if (_runningBufferName == value)
                {
                    return;
                }

                // Null is stored as an empty string, so the getter never returns null.
                _runningBufferName = value ?? "";

                OnBufferStateChanged();
            }
        }

        /// <summary>
        /// When true, changes of selector option or position keep the current running buffer name.
        /// </summary>
        public bool IsRunningBufferDefinedInThisRun { get; set; }

        public bool EnableEvents
        {
            get => _enableEvents;
            set
            {
                if (_enableEvents == value)
                {
                    return;
                }

                _enableEvents = value;
                if (_enableEvents)
                {
                    OnBufferStateChanged();
                }
            }
        }

        internal InstrumentBuffer(IUiEventRelay useRelay)
        {
            _useRelay = useRelay;
        }

        /// <summary>
        /// Changes made while events are disabled are not queued; only the enabling step reports
        /// the latest values.
        /// </summary>
        void OnBufferStateChanged()
        {
            if (!_enableEvents)
            {
                return;
            }

            var eventArgs = new BufferStateChangedEventArgs(_bufferSelectorOption,_bufferPosition, _runningBufferName);
            _useRelay.RaiseEvent(BufferStateChanged, eventArgs);
        }
    }
}
