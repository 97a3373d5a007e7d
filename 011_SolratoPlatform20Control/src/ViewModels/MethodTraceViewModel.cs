/*
 * Mirrors the trace of the instrument method being run into two observable collections, one for
 * the main method and one for the current cycle, each entry wrapped in a MethodTraceItemViewModel.
 * Listeners on the control software's run events drive this. Run start fetches Model.CurrentMethod
 * and hooks ItemsAdded on both of its trace lists. Cycle start empties the cycle collection, and
 * run ready empties both and detaches from the method. Trace notifications are marshalled
 * synchronously to the SynchronizationContext captured at construction, and Dispose unhooks both
 * sets of listeners.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.Defines;
using Solrato.Platform20.Control.Interfaces.EventArgsMethodRun;

namespace Solrato.Platform20.Control.ViewModels
{
    internal class MethodTraceViewModel : ValidationBase
    {
        #region Constructors

        /// <summary>
        /// Only controlSoftware is checked for null; dialogService and logHandler are stored as
        /// given and handed to every item view model. The constructor must run on the thread that
        /// owns the bound collections, because SynchronizationContext.Current at this point becomes
        /// the target of every later update.
        /// </summary>
        public MethodTraceViewModel(IControlSoftware controlSoftware, IDialogService dialogService, ILogHandler logHandler)
        {
            if (controlSoftware == null)
                throw new ArgumentNullException(nameof(controlSoftware));

            Model = controlSoftware;
            DialogService = dialogService;
            _uiContext = SynchronizationContext.Current;
            _logHandler = logHandler;
            MainMethodTraceItems = new ObservableCollection<MethodTraceItemViewModel>();
            CycleMethodTraceItems = new ObservableCollection<MethodTraceItemViewModel>();
            AddMethodRunEventListners();

            // When the view model is created while a method is already running,
            // the existing trace is copied in and listeners are attached at once, since
            // MethodRunStarted has already fired and will not come again for this run.
            if ((controlSoftware.MethodState == MethodState.Running) ||
                (controlSoftware.MethodState == MethodState.RunningAprog))
            {
                _instrumentMethod = controlSoftware.CurrentMethod;
                MainMethodTraceItems.Clear();
                CycleMethodTraceItems.Clear();
                AddMainTraceItems(_instrumentMethod.MainMethodTraceItems);
                AddCycleTraceItems(_instrumentMethod.CycleMethodTraceItems);
                AddMethodEventListners();
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The method whose two trace lists are currently hooked. It is set by MethodRunStarted or
        /// by the constructor during a running state, and MethodRunReady sets it back to null.
        /// </summary>
        private IInstrumentMethod _instrumentMethod;
        private IDialogService DialogService { get; }
        /// <summary>
        /// Context of the constructing thread; trace notifications, which may arrive on another
        /// thread, are replayed here before they touch the ObservableCollections.
        /// </summary>
        private readonly SynchronizationContext _uiContext;
        private readonly ILogHandler _logHandler;
        private IControlSoftware Model { get; set; }
        private bool _disposed;

        public ObservableCollection<MethodTraceItemViewModel> MainMethodTraceItems { get; private set; }

        public ObservableCollection<MethodTraceItemViewModel> CycleMethodTraceItems { get; private set; }

        #endregion

        #region Methods

        private void AddMethodRunEventListners()
        {
            Model.MethodRunStarted += MethodRunStarted;
            Model.MethodRunReady += MethodRunReady;
            Model.MethodCycleStarted += MethodCycleStarted;
        }

        private void RemoveMethodRunEventListners()
        {
            if (Model == null)
                return;

            Model.MethodRunStarted -= MethodRunStarted;
            Model.MethodRunReady -= MethodRunReady;
            Model.MethodCycleStarted -= MethodCycleStarted;
        }

        /// <summary>
        /// Does nothing between runs, when no method is held. Only ItemsAdded is hooked, so these
        /// collections change through added batches and the run and cycle events alone.
        /// </summary>
        private void AddMethodEventListners()
        {
            if (_instrumentMethod == null)
                return;

            _instrumentMethod.MainMethodTraceItems.ItemsAdded += MainMethodItemsAdded;
            _instrumentMethod.CycleMethodTraceItems.ItemsAdded += CycleItemsAdded;
        }

        private void RemoveMethodEventListners()
        {
            if (_instrumentMethod == null)
                return;

            _instrumentMethod.MainMethodTraceItems.ItemsAdded -= MainMethodItemsAdded;
            _instrumentMethod.CycleMethodTraceItems.ItemsAdded -= CycleItemsAdded;
        }


        /// <summary>
        /// Listeners must be removed before the reference is cleared; RemoveMethodEventListners
        /// returns early on null and would leave the old method's lists calling into this view
        /// model.
        /// </summary>
        private void MethodRunReady(object sender, MethodRunReadyEventArgs e)
        {
            MainMethodTraceItems.Clear();
            CycleMethodTraceItems.Clear();
            RemoveMethodEventListners();
            _instrumentMethod = null;
        }

        /// <summary>
        /// Only the cycle trace restarts with each cycle; the main method trace is kept until the
        /// run is ready.
        /// </summary>
        private void MethodCycleStarted(object sender, MethodCycleStartedEventArgs e)
        {
            CycleMethodTraceItems.Clear();
        }

        /// <summary>
        /// Hooks the method that has just started; the collections were already emptied by the
        /// previous MethodRunReady.
        /// </summary>
        private void MethodRunStarted(object sender, MethodRunStartedEventArgs e)
        {
            _instrumentMethod = Model.CurrentMethod;
            AddMethodEventListners();
        }

        #endregion

        /// <summary>
        /// A null source returns without touching the collection; otherwise the collection is
        /// cleared and then filled with one view model per source item, in order.
        /// </summary>
        private void AddCycleTraceItems(System.Collections.Generic.IEnumerable<MethodRunTraceItem> cycleMethodTraceItems)
        {
            if (cycleMethodTraceItems == null)
                return;
            CycleMethodTraceItems.Clear();
            foreach (MethodRunTraceItem point in cycleMethodTraceItems)
            {
                CycleMethodTraceItems.Add(new MethodTraceItemViewModel(point, DialogService, _logHandler));
            }
        }

        /// <summary>
        /// Same as AddCycleTraceItems, for the main collection: null leaves it unchanged, anything
        /// else replaces its whole content with wrapped items.
        /// </summary>
        private void AddMainTraceItems(System.Collections.Generic.IEnumerable<MethodRunTraceItem> mainMethodTraceItems)
        {
            if (mainMethodTraceItems == null)
                return;
            MainMethodTraceItems.Clear();
            foreach (MethodRunTraceItem point in mainMethodTraceItems)
            {
                MainMethodTraceItems.Add(new MethodTraceItemViewModel(point, DialogService, _logHandler));
            }
        }

        /// <summary>
        /// Send is synchronous, so the thread raising ItemsAdded waits until the UI context has
        /// processed e.AddedObjects.
        /// </summary>
        private void CycleItemsAdded(object sender, NotificationListItemAddedEventArgs<MethodRunTraceItem> e)
        {
            _uiContext.Send(x => AddCycleTraceItems(e.AddedObjects), null);
        }

        private void MainMethodItemsAdded(object sender, NotificationListItemAddedEventArgs<MethodRunTraceItem> e)
        {
            _uiContext.Send(x => AddMainTraceItems(e.AddedObjects), null);
        }

        /// <summary>
        /// _disposed makes a second call skip the unhooking and only forward to the base. Listeners
        /// are removed only on an explicit dispose, not from a finalizer path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (Model != null)
                    {
                        RemoveMethodRunEventListners();
                        RemoveMethodEventListners();
                    }
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
