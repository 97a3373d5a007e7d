/*
 * Drives one status-strip label from several status sources. A text, tooltip and colour is stored
 * for each state, and CurrentState holds the active states as bit flags. Each change rewrites the
 * label from the highest-priority active state: QueueRunning, then Downloading, then None. Display
 * stores text and activates a state; Clear deactivates it, either at once or after a delay.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Drawing;

namespace Solrato.InstrumentTerminal
{
    class StatusMessageHandler
    {
        private class StatusItem
        {
            public string Text { get; set; } = "";
            public string TooltipText { get; set; } = "";
            public Color ForeColor { get; set; } = SystemColors.ControlText;
        }
        private ToolStripLabel _statusStrip;
        /// <summary>
        /// Only these three keys exist. Display and SetForeColor throw ArgumentException for any
        /// other value, including combined flags.
        /// </summary>
        private Dictionary<StatusState, StatusItem> _items = new Dictionary<StatusState, StatusItem>()
        { { StatusState.None, new StatusItem() },
          { StatusState.Downloading, new StatusItem() },
          { StatusState.QueueRunning, new StatusItem() },
        };

        public StatusState CurrentState{get;private set;}

        public StatusMessageHandler(ToolStripLabel statusStrip)
        {
            _statusStrip = statusStrip;
            _statusStrip.Text = "";
            _statusStrip.ToolTipText = "";
            _statusStrip.ForeColor = SystemColors.ControlText;
        }

        /// <summary>
        /// Example: with Downloading and QueueRunning set (0x06) the QueueRunning text shows; after
        /// Clear(QueueRunning) the value is 0x02 and the Downloading text returns.
        /// </summary>
        private StatusState GetPriorityState()
        {
            if (CurrentState.HasFlag(StatusState.QueueRunning))
            {
                return StatusState.QueueRunning;
            }
            if (CurrentState.HasFlag(StatusState.Downloading))
            {
                return StatusState.Downloading;
            }
            return StatusState.None;
        }

        private void UpdateStatus()
        {
            StatusState priorityState = GetPriorityState();

            StatusItem status;
            // Always found, since the priority state is one of the three keys.
            if (_items.TryGetValue(priorityState, out status))
            {
                _statusStrip.Text = status.Text;
                _statusStrip.ToolTipText = status.TooltipText;
                _statusStrip.ForeColor = status.ForeColor;
            }
        }

        public void Display(StatusState state, string message)
        {
            StatusItem status;
            if (!_items.TryGetValue(state, out status))
            {
                throw new ArgumentException("state");
            }

            // This overload also resets any earlier tooltip for the state.
            status.Text = message;
            status.TooltipText = "";

            CurrentState |= state;

            UpdateStatus();
        }

        public void Display(StatusState state, string message, string tooltip)
        {
            StatusItem status;
            if (!_items.TryGetValue(state, out status))
            {
                throw new ArgumentException("state");
            }

            status.Text = message;
            status.TooltipText = tooltip;

            CurrentState |= state;

            UpdateStatus();
        }

        public void SetForeColor(StatusState state, Color color)
        {
            StatusItem status;
            if (!_items.TryGetValue(state, out status))
            {
                throw new ArgumentException("state");
            }

            // The colour is stored without activating the state, and it shows whenever the state
            // next wins priority.
            status.ForeColor = color;

            UpdateStatus();
        }

        public void Clear(StatusState state)
        {
            // Only the flag is removed; the stored text stays for the next Display.
            CurrentState &= ~state;

            UpdateStatus();
        }

        public void ClearAfterDelay(StatusState state, TimeSpan clearAfter)
        {
            DelayClear(state, clearAfter);
        }

        /// <summary>
        /// async void, so the caller doesn't wait. The clear runs after the delay even if the same
        /// state was displayed again during it.
        /// </summary>
        private async void DelayClear(StatusState state, TimeSpan clearAfter)
        {
            await Task.Delay(clearAfter);
           
            Clear(state);
        }
    }
}
