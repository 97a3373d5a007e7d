/*
 * Tracks one line of a method run and its trace state, raising StateChanged only when the state
 * actually changes.
 */
using System;

namespace Solrato.Platform20.Control.Interfaces
{

    public class MethodRunTraceItem
    {
        private MethodRunTraceState _state;

        public string Line { get; private set; }
        public MethodRunTraceState State 
        {
            get
            {
                return _state;
            }
            set
            {
                // Assigning the current state again does nothing, so handlers fire only on a real
                // change.
                if (value != _state)
                {
                    _state = value;
                    OnStateChanged();
                }
            }
        }

        public event EventHandler StateChanged;

        public MethodRunTraceItem(string line, MethodRunTraceState state)
        {
            Line = line;
            // Goes through the property, but no handler can be attached during construction, so
            // nobody sees this first change.
            State = state;
        }

        public MethodRunTraceItem(string line)
            : this(line, MethodRunTraceState.NotStarted)
        {
        }

        private void OnStateChanged()
        {
            if (StateChanged != null)
            {
                StateChanged(this, new EventArgs());
            }
        }
    }
}
