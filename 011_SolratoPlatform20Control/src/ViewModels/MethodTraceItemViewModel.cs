/*
 * Mirrors one method run trace line for display. It copies the line text once and derives three
 * flags from the model's run state: whether the item is highlighted as the running one, whether it
 * has not completed yet, and a TraceState used for styling. The constructor subscribes to the
 * model's StateChanged event. On each change, all three flags are recomputed on the dispatcher
 * captured at construction, so events raised on another thread still update the bound properties
 * on that dispatcher's thread. Dispose detaches the handler, so later model changes no longer
 * reach this item.
 */
namespace Solrato.Platform20.Control.ViewModels
{
    using System;
    using System.Windows.Threading;

    using Solrato.Platform20.Common.DialogService;
    using Solrato.Platform20.Common.Logging;
    using Solrato.Platform20.Common.Validation;
    using Solrato.Platform20.Control.Interfaces;

    public class MethodTraceItemViewModel : ValidationBase
    {
        private bool _isDisposed;
        private bool _isCurrentItem;
        private bool _itemNotCompleted;
        private string _line;
        private TraceState _state;

        /// <summary>
        /// Dispatcher of the thread that ran the constructor; the state-change handler marshals its
        /// updates to it.
        /// </summary>
        private readonly Dispatcher _uiDispatcher;

        public MethodTraceItemViewModel(
            MethodRunTraceItem traceItem,
            IDialogService dialogService,
            ILogHandler logHandler
            )
        {
            Model = traceItem;

            _uiDispatcher = Dispatcher.CurrentDispatcher;

            // Subscribes before the initial sync below, so the flags are computed from the model's
            // current state right after the handler is attached.
            SetEventListners();

            // The line text is copied only here; later model changes update the state flags but
            // never Line.
            Line = Model.Line;

            SetHighLightedState();
            SetCompletedState();
            UpdateState();
        }

        private MethodRunTraceItem Model { set; get; }

        public string Line
        {
            get
            {
                return _line;
            }

            private set
            {
                if (_line == value)
                {
                    return;
                }

                _line = value;

                RaisePropertyChanged(() => Line);
            }
        }

        public bool IsCurrentItem
        {
            get
            {
                return _isCurrentItem;
            }

            private set
            {
                if (_isCurrentItem == value)
                {
                    return;
                }

                _isCurrentItem = value;

                RaisePropertyChanged(() => IsCurrentItem);
                // IsNotCurrentItem is derived from IsCurrentItem, so it is raised together with it
                // so that bindings to either one refresh.
                RaisePropertyChanged(() => IsNotCurrentItem);
            }
        }

        public bool IsNotCurrentItem
        {
            get
            {
                return !IsCurrentItem;
            }
        }

        public bool ItemNotCompleted
        {
            get
            {
                return _itemNotCompleted;
            }

            set
            {
                if (_itemNotCompleted == value)
                {
                    return;
                }

                _itemNotCompleted = value;

                RaisePropertyChanged(() => ItemNotCompleted);
            }
        }

        public TraceState State
        {
            get
            {
                return _state;
            }

            private set
            {
                if (_state == value)
                {
                    return;
                }

                _state = value;

                RaisePropertyChanged(() => State);
            }
        }

        private void SetEventListners()
        {
            if (Model != null)
            {
                Model.StateChanged += TraceItemStateChanged;
            }
        }

        private void RemoveEventListners()
        {
            if (Model != null)
            {
                Model.StateChanged -= TraceItemStateChanged;
            }
        }

        /// <summary>
        /// Highlights only the Running state. A RunningInBackground or Completed item is not
        /// highlighted.
        /// </summary>
        private void SetHighLightedState()
        {
            if (Model == null)
            {
                IsCurrentItem = false;
                return;
            }

            IsCurrentItem = Model.State == MethodRunTraceState.Running;
        }

        /// <summary>
        /// Maps the model's run state to the display state, for example RunningInBackground to
        /// Background and Completed to Done. A null model is shown as NotStarted.
        /// </summary>
        private void UpdateState()
        {
            if (Model == null)
            {
                State = TraceState.NotStarted;
                return;
            }

            switch (Model.State)
            {
                case MethodRunTraceState.Completed:
                    State = TraceState.Done;
                    break;

                case MethodRunTraceState.NotStarted:
                    State = TraceState.NotStarted;
                    break;

                case MethodRunTraceState.Running:
                    State = TraceState.Running;
                    break;

                case MethodRunTraceState.RunningInBackground:
                    State = TraceState.Background;
                    break;
            }
        }
        
        private void SetCompletedState()
        {
            if (Model == null)
            {
                ItemNotCompleted = true;
                return;
            }

            // True for every model state other than Completed, including NotStarted, Running and
            // RunningInBackground.
            ItemNotCompleted = !(Model.State == MethodRunTraceState.Completed);
        }

        /// <summary>
        /// Each Invoke blocks the raising thread until its update has run on the captured
        /// dispatcher. The highlight, completion and state updates therefore run in that order and
        /// are all applied before the handler returns.
        /// </summary>
        private void TraceItemStateChanged(object sender, EventArgs e)
        {
            // Update the GUI
            _uiDispatcher.Invoke(() => SetHighLightedState());
            _uiDispatcher.Invoke(() => SetCompletedState());

            _uiDispatcher.Invoke(() => UpdateState());
        }

        /// <summary>
        /// Repeated calls do nothing after the first. The event handler is removed only on explicit
        /// disposal, and base cleanup runs once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_isDisposed)
            {
                return;
            }
            if (disposing)
            {
                RemoveEventListners();
            }
            _isDisposed = true;
            base.Dispose(disposing);
        }
    }
}
