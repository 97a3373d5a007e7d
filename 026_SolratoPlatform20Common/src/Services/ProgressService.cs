/*
 * Turns progress calls into events that let a view show, update, close or cancel a progress
 * display, and keeps the cancel state of the running operation. Show clears IsCanceled and Cancel
 * sets it, so a cancel only counts until the next Show. Events with no subscribers are skipped.
 */
using System;
using System.ComponentModel.Composition;

namespace Solrato.Platform20.Common.Services
{
    [Export(typeof(IProgressService))]
    public class ProgressService : IProgressService
    {
        /// <summary>
        /// While false, Close raises no event, so the display stays open across Close calls until
        /// this is set back to true.
        /// </summary>
        public bool AllowClose { get; set; } = true;

        public bool IsCanceled { get; private set; }

        public event EventHandler<ProgressShowEventArgs> ShowRequested;

        public event EventHandler CloseRequested;

        public event EventHandler<ProgressUpdateEventArgs> UpdateRequested;

        public event EventHandler UpdateIndeterminateRequested;

        public event EventHandler CancelRequested;

        public void Show(string title, string content, bool isCancelVisible = false)
        {
            IsCanceled = false;
            ShowRequested?.Invoke(this, new ProgressShowEventArgs(title, content, isCancelVisible));
        }

        public void Close()
        {
            if (AllowClose)
            {
                CloseRequested?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Update(double percent)
        {
            UpdateRequested?.Invoke(this, new ProgressUpdateEventArgs(percent));
        }

        public void UpdateIndeterminate()
        {
            UpdateIndeterminateRequested?.Invoke(this, EventArgs.Empty);
        }

        public void Cancel()
        {
            // Set before the event is raised, so handlers already see IsCanceled as true.
            IsCanceled = true;
            CancelRequested?.Invoke(this, EventArgs.Empty);
        }
    }
}
