/*
 * Coordinates a step-based navigation bar: an observable list of steps, three toolbar button
 * groups plus service buttons, a title and an optional start button. It subscribes to each step's
 * activation request and to additions to the step list. On a request it asks the active step's
 * validator whether the move is allowed, swaps the active flags and raises ActiveStepChanged. It
 * also keeps the steps' first, last and only flags in line with their order, and Dispose clears
 * the toolbar groups and detaches the step handlers.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Common.Resources.Components.NavigationView
{
    public class NavigationViewModel : PropertyChangedNotifier, IDisposable
    {
        private ObservableCollection<NavigationStepViewModel> _steps;
        private ObservableCollection<NavigationToolBarButtonViewModel> _toolBarItemsFirstGroup;
        private ObservableCollection<NavigationToolBarButtonViewModel> _toolBarItemsSecondGroup;
        private ObservableCollection<NavigationToolBarButtonViewModel> _toolBarItemsThirdGroup;
        private ObservableCollection<NavigationToolBarButtonViewModel> _toolBarServiceItems;
        private string _title;
        private bool _disposed;


        public event EventHandler ActiveStepChanged;

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public ObservableCollection<NavigationStepViewModel> Steps
        {
            get { return _steps;}
            set
            {
                if (ReferenceEquals(_steps, value))
                {
                    return;
                }

                // Handlers on the old collection are removed before it is replaced, so steps of a
                // discarded list no longer trigger activation here.
                RemoveStepsEventHandlers();
                _steps = value;
                if (_steps != null)
                {
                    _steps.CollectionChanged += StepsOnCollectionChanged;
                    foreach (var step in _steps)
                    {
                        step.TryActivateStepEventHandler += TryActivateStepEventHandler;
                    }

                    // SetStepOrderProperties needs at least one step since it calls First and
                    // Last; the flags are only set true here, never cleared on the new steps.
                    if (Steps.Count > 0)
                    {
                        SetStepOrderProperties();
                    }
                }

                RaisePropertyChanged(() => Steps);
            }
        }

        private void RemoveStepsEventHandlers()
        {
            if (_steps == null)
            {
                return;
            }

            _steps.CollectionChanged -= StepsOnCollectionChanged;
            foreach (NavigationStepViewModel step in _steps)
            {
                if (step != null)
                {
                    step.TryActivateStepEventHandler -= TryActivateStepEventHandler;
                }

            }
        }

        private void TryActivateStepEventHandler(object sender, EventArgs eventArgs)
        {
            // Activation requires an existing active step, because the validator that decides the
            // move belongs to the step being left.
            if (ActiveStep == null)
            {
                throw new InvalidOperationException("No active step set");
            }

            var toStep = (NavigationStepViewModel)sender;
            // Example: with step A active and B clicked, A's validator is called with B; if it
            // returns false, A stays active and no event is raised.
            if (!ActiveStep.ValidateStep(toStep))
            {
                return;
            }

            // Deactivation comes first; if the clicked step is already active, it ends up active
            // again and the change event is still raised.
            ActiveStep.SetIsActiveStep(false);
            toStep.SetIsActiveStep(true);
            RaiseActiveStepChanged();
        }

        private void RaiseActiveStepChanged()
        {
            // ActiveStepChanged fires before the ActiveStep property notification, and ActiveStep
            // is recomputed on each read.
            ActiveStepChanged?.Invoke(this, EventArgs.Empty);
            RaisePropertyChanged(() => ActiveStep);
        }

        private void StepsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // Only additions are handled; removals, replacements, moves and resets neither detach
            // handlers nor recompute the order flags.
            if (notifyCollectionChangedEventArgs.Action != NotifyCollectionChangedAction.Add)
            {
                return;
            }

            foreach (NavigationStepViewModel step in notifyCollectionChangedEventArgs.NewItems)
            {
                step.TryActivateStepEventHandler += TryActivateStepEventHandler;            
                // An added step that is already active deactivates every other step, so the newest
                // active addition wins.
                if (!step.IsStepActive)
                {
                    continue;
                }

                foreach (NavigationStepViewModel otherStepStep in Steps)
                {
                    if (!ReferenceEquals(step, otherStepStep))
                    {
                        otherStepStep.SetIsActiveStep(false);
                    }
                }
            }

            // All order flags are cleared first because a step that was last or only may now sit
            // in the middle; adding D to A, B, C clears C's IsLastStep, then A becomes first and D
            // last.
            foreach (var step in Steps)
            {
                step.IsFirstStep = false;
                step.IsLastStep = false;
                step.IsOnlyStep = false;
            }

            SetStepOrderProperties();
        }

        private void SetStepOrderProperties()
        {
            // A single step gets only IsOnlyStep, not first or last; with two or more the first
            // gets IsFirstStep and the last IsLastStep.
            if (_steps.Count == 1)
            {
                _steps.First().IsOnlyStep = true;
            }
            else
            {
                _steps.First().IsFirstStep = true;
                _steps.Last().IsLastStep = true;
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public ObservableCollection<NavigationToolBarButtonViewModel> ToolBarItemsFirstGroup
        {
            get { return _toolBarItemsFirstGroup; }
            set
            {
                if (ReferenceEquals(_toolBarItemsFirstGroup, value))
                {
                    return;
                }

                _toolBarItemsFirstGroup = value;
                RaisePropertyChanged(() => ToolBarItemsFirstGroup);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public ObservableCollection<NavigationToolBarButtonViewModel> ToolBarItemsSecondGroup
        {
            get { return _toolBarItemsSecondGroup; }
            set
            {
                if (ReferenceEquals(_toolBarItemsSecondGroup, value))
                {
                    return;
                }

                _toolBarItemsSecondGroup = value;
                RaisePropertyChanged(() => ToolBarItemsSecondGroup);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public ObservableCollection<NavigationToolBarButtonViewModel> ToolBarItemsThirdGroup
        {
            get { return _toolBarItemsThirdGroup; }
            set
            {
                if (ReferenceEquals(_toolBarItemsThirdGroup, value))
                {
                    return;
                }

                _toolBarItemsThirdGroup = value;
                RaisePropertyChanged(() => ToolBarItemsThirdGroup);
            }
        }

        public string Title
        {
            get { return _title; }
            set
            {
                if (_title != null && _title.Equals(value, StringComparison.Ordinal))
                {
                    return;
                }

                _title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        /// <summary>
        /// Evaluated on every read from the step flags; returns the first active step in list
        /// order, or null when none is active.
        /// </summary>
        public NavigationStepViewModel ActiveStep => Steps.FirstOrDefault(navigationStepViewModel => navigationStepViewModel.IsStepActive);

        public ObservableCollection<NavigationToolBarButtonViewModel> ToolBarServiceItems
        {
            get { return _toolBarServiceItems; }
            set
            {
                if (ReferenceEquals(_toolBarServiceItems, value))
                {
                    return;
                }

                _toolBarServiceItems = value;
                RaisePropertyChanged(() => ToolBarServiceItems);
            }
        }

        /// <summary>
        /// StartButtonText and StartButtonCommand are plain properties and raise no change
        /// notification.
        /// </summary>
        public string StartButtonText { get; set; }

        public ICommand StartButtonCommand { get; set ; }
        
        public bool ShowStartButton
        {
            get { return _showStartButton; }
            set
            {
                // Raises a change on every assignment, even when the value is unchanged; the same
                // holds for StartButtonTooltip.
                _showStartButton = value;
                RaisePropertyChanged(() => ShowStartButton);
            }
        }

        public string StartButtonTooltip
        {
            get => _startButtonTooltip;
            set
            {
                _startButtonTooltip = value;
                RaisePropertyChanged(()=> StartButtonTooltip);
            }
        }
        

        private bool _showStartButton;
        private string _startButtonTooltip;


        public NavigationViewModel()
        {
            // Steps goes through its setter so the collection's change handler is attached from
            // the start; the toolbar groups are assigned to their fields, raising no
            // notifications.
            Steps = new ObservableCollection<NavigationStepViewModel>();
            _toolBarItemsFirstGroup = new ObservableCollection<NavigationToolBarButtonViewModel>();
            _toolBarItemsSecondGroup = new ObservableCollection<NavigationToolBarButtonViewModel>();
            _toolBarItemsThirdGroup = new ObservableCollection<NavigationToolBarButtonViewModel>();
            _toolBarServiceItems = new ObservableCollection<NavigationToolBarButtonViewModel>();
        }

        public T GetFirstStepViewModelOfType<T>() where T: class
        {
            // Returns the view model of the first step whose view model is a T; First throws
            // InvalidOperationException when no step has one.
            return Steps.First(step => step.StepViewModel is T).StepViewModel as T;
        }

        ~NavigationViewModel()
        {
            // From the finalizer only the disposed flag is set; collections and handlers are
            // touched only on an explicit Dispose.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls return here, so clearing and detaching happen at most once.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // Only the three toolbar groups are cleared; ToolBarServiceItems and the step list
                // keep their items, and the steps only lose their handlers.
                ToolBarItemsFirstGroup.Clear();
                ToolBarItemsSecondGroup.Clear();
                ToolBarItemsThirdGroup.Clear();
                RemoveStepsEventHandlers();
            }

            _disposed = true;
        }
    }
}
