/*
 * Provides a bindable progress dialog model and a subclass that drives it from an
 * IProgressService. The subclass posts each show, update, indeterminate and close request to the
 * synchronization context it captured when it was created. It then applies the values there and
 * raises its own ShowRequested and CloseRequested events. Cancelling through CancelClick hides the
 * cancel button, may swap in a canceling message, and asks the service to cancel. Dispose detaches
 * all four service subscriptions.
 */
using System;
using System.Threading;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;

namespace Solrato.Platform20.Common.Resources.Components.ProgressView
{
    public class ProgressViewModel : ValidatingViewModel
    {
        private string _title;
        private bool _isIndeterminate;
        private double _value;
        private string _message;
        private string _remainingTime;
        private bool _isCancelVisible;
        private DelegateCommand _cancelClick;
           
        /// <summary>
        /// The setters in this class raise a notification on every assignment, even when the value
        /// is unchanged; RemainingTime is the one exception.
        /// </summary>
        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        public bool IsIndeterminate
        {
            get { return _isIndeterminate; }
            set
            {
                _isIndeterminate = value;
                RaisePropertyChanged(() => IsIndeterminate);
            }
        }

        public double Value
        {
            get { return _value; }
            set
            {
                _value = value;
                RaisePropertyChanged(() => Value);
            }
        }

        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                RaisePropertyChanged(() => Message);
            }
        }

        public string RemainingTime
        {
            get { return _remainingTime; }
            set
            {
                if (_remainingTime != value)
                {
                    _remainingTime = value;
                    RaisePropertyChanged(() => RemainingTime);
                    // IsRemainingTimeAvailable is derived from RemainingTime, so it has to be
                    // notified along with it.
                    RaisePropertyChanged(() => IsRemainingTimeAvailable);
                }
            }
        }

        public bool IsRemainingTimeAvailable
        {
            // Null means there is no estimate; an empty string still counts as available.
            get { return RemainingTime != null; }

        }

        public bool IsCancelVisible
        {
            get { return _isCancelVisible; }
            set
            {
                _isCancelVisible = value;
                RaisePropertyChanged(() => IsCancelVisible);
            }
        }

        public DelegateCommand CancelClick
        {
            get { return _cancelClick; }
            set
            {
                _cancelClick = value;
                RaisePropertyChanged(() => CancelClick);
            }
        }
    }

    public class ProgressWithServiceViewModel : ProgressViewModel
    {
        private IProgressService ProgressService { get; set; }
        private readonly SynchronizationContext _syncContext;
        private string _messageWhenCanceling;
        private bool _disposed;

        public ProgressWithServiceViewModel(IProgressService progressService)
        {
            // Captured here because every service handler posts through it, so the instance has to
            // be created on a thread whose SynchronizationContext is the one the bound UI uses.
            _syncContext = SynchronizationContext.Current; 

            ProgressService = progressService;
            ProgressService.ShowRequested += ProgressService_ShowRequested;
            ProgressService.CloseRequested += ProgressService_CloseRequested;
            ProgressService.UpdateRequested += ProgressService_UpdateRequested;
            ProgressService.UpdateIndeterminateRequested += ProgressService_UpdateIndeterminateRequested;

            this.CancelClick = new DelegateCommand(this.CancelClickHandler);
        }

        protected override void Dispose(bool disposing)
        {
            // Prevents the unsubscription and the base Dispose from running a second time.
            if (_disposed)
            {
                return;
            }

            ProgressService.ShowRequested -= ProgressService_ShowRequested;
            ProgressService.CloseRequested -= ProgressService_CloseRequested;
            ProgressService.UpdateRequested -= ProgressService_UpdateRequested;
            ProgressService.UpdateIndeterminateRequested -= ProgressService_UpdateIndeterminateRequested;

            _disposed = true;

            base.Dispose(disposing);
        }

        private void ProgressService_ShowRequested(object sender, ProgressShowEventArgs e)
        {
            // Post queues the work asynchronously, so this handler returns before the properties
            // change.
            _syncContext.Post(o =>
            {
                Title = e.Title;
                Message = e.Message;
                IsCancelVisible = e.IsCancelVisible;
                // Kept for CancelClickHandler, and overwritten each time the service asks to show.
                _messageWhenCanceling = e.MessageWhenCanceling;

                // Each show starts a determinate bar at zero, clearing whatever a previous run
                // left behind.
                IsIndeterminate = false;
                Value = 0;

                var handler = ShowRequested;
                if (handler != null) handler(this, EventArgs.Empty);
            }, null);
        }

        private void ProgressService_CloseRequested(object sender, EventArgs e)
        {
            _syncContext.Post(o =>
            {
                var handler = CloseRequested;
                if (handler != null) handler(this, EventArgs.Empty);
            }, null);
        }

        private void ProgressService_UpdateRequested(object sender, ProgressUpdateEventArgs e)
        {
            _syncContext.Post(o =>
            {
                IsIndeterminate = false;
                // Percent is clamped to the range 0 to 100: 130 becomes 100 and -5 becomes 0.
                Value = Math.Max(0, Math.Min(100, e.Percent));
            }, null);
        }

        private void ProgressService_UpdateIndeterminateRequested(object sender, EventArgs e)
        {
            _syncContext.Post(o =>
            {
                // Only the mode changes here; Value keeps its last percent until the next update.
                IsIndeterminate = true;
            }, null);
        }

        public event EventHandler ShowRequested;
        public event EventHandler CloseRequested;

        private void CancelClickHandler()
        {
            // Hidden first so the cancel button cannot be clicked again while cancelling.
            IsCancelVisible = false;
            // A null or empty canceling message leaves the current message in place.
            if (!string.IsNullOrEmpty(_messageWhenCanceling))
            {
                Message = _messageWhenCanceling;
            }
            // Runs on the thread that invoked the command, not through the captured context.
            ProgressService.Cancel();
        }

    }
}
