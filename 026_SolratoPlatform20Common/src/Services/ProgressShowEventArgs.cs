using System;

namespace Solrato.Platform20.Common.Services
{
    /// <summary>
    /// Carries the values given to ProgressService.Show for the view that displays the progress.
    /// </summary>
    public class ProgressShowEventArgs : EventArgs
    {
        public string Title { get; private set; }

        public string Message { get; private set; }

        public bool IsCancelVisible { get; private set; }

        /// <summary>
        /// The message shown once the user cancels; null keeps the message as it is.
        /// </summary>
        public string MessageWhenCanceling { get; private set; }

        public ProgressShowEventArgs(string title, string message, bool isCancelVisible, string messageWhenCanceling = null)
        {
            MessageWhenCanceling = messageWhenCanceling;
            Title = title;
            Message = message;
            IsCancelVisible = isCancelVisible;
        }
    }
}
