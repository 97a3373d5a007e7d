/*
 * Wraps one Run for display in the immobilization flow. The constructor rejects a null Run and
 * copies the run's name and state into the base-class properties. It then builds a RunViewModel
 * around the run and the supplied method, turns off injection control on that child's overlay, and
 * publishes the child as SelectedViewModel. Help lookup goes to that child when it is present.
 * Disposal tears the child down before the base class disposes its control service.
 */
namespace Solrato.Platform20.Control.Immobilization.ViewModels
{
    using System;
    using System.ComponentModel.Composition;

    using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
    using Solrato.Platform20.Common.DialogService;
    using Solrato.Platform20.Common.GxP.ViewModels;
    using Solrato.Platform20.Common.Help;
    using Solrato.Platform20.Common.Logging;
    using Solrato.Platform20.Common.Resources.Components.Masthead;
    using Solrato.Platform20.Common.SecurityManagement;
    using Solrato.Platform20.Common.SecurityManagement.Navigation;
    using Solrato.Platform20.Common.Services;
    using Solrato.Platform20.Control.ApplicationManagement.ViewModels;
    using Solrato.Platform20.Control.Interfaces;
    using Solrato.Platform20.Control.Interfaces.CycleSelector;
    using Solrato.Platform20.Control.Interfaces.InteractiveRun;
    using Solrato.Platform20.Control.Interfaces.Navigation;
    using Solrato.Platform20.Control.MdlGeneration;
    using Solrato.Platform20.DAL.Data.Service;
    using Solrato.Platform20.DAL.Entity.Models;
    
    /// <summary>
    ///     The view model for an immobilization run
    /// </summary>
    [Export]
    public class ImmobilizationRunViewModel : ImmobilizationViewModelBase<Run>
    {
        /// <summary>
        /// Typed as object so the view can bind to whatever child is shown. It is assigned only
        /// through the private setter, which is what raises the change notification.
        /// </summary>
        private object _selectedViewModel;
        private bool _disposed;

        public ImmobilizationRunViewModel(
            Run model,
            IMdlGenerator mdlGenerator,
            IControlService controlService,
            IMainNavigationControl mainNavigationControl,
            IHelpManager help,
            IShowMethodCallback showMethodCallback,
            IZoomControl zoom,
            AssayManager assayManager,
            IControlSoftware controlSoftware,
            SolratoSessionInfo session,
            INavigator navigator,
            IDialogService dialogService,
            ILogHandler logHandler,
            IRunMethodTemplateProvider runMethodTemplateProvider,
            ISaveService saveService,
            global::Solrato.Platform20.Common.MethodBuilderModel.Models.Method method)
            : base(model, controlService, mainNavigationControl, mdlGenerator, assayManager, controlSoftware, dialogService, logHandler)
        {
            // The run is assigned first because the next two statements read its name and state.
            CurrentRun = model ?? throw new ArgumentNullException(nameof(model));

            DisplayName = CurrentRun.Name;

            // Assigning through the base setter raises CanExecuteChanged on Save and SaveAs. The
            // base CheckSave allows saving only while this state is Unstarted.
            CurrentRunState = CurrentRun.State;

            // The child receives a fresh CycleSelector and the positional arguments null, true and
            // false exactly as written, along with the same services this view model was given.
            RunViewModel runViewModel = new RunViewModel(
                mainNavigationControl,
                CurrentRun,
                method,
                assayManager,
                help,
                showMethodCallback,
                zoom,
                controlSoftware,
                session,
                navigator,
                dialogService,
                logHandler,
                new CycleSelector(),
                null,
                true,
                false,
                runMethodTemplateProvider,
                saveService);

            // Injection control is switched off on the child's overlay before the child is
            // published, so bindings never see it enabled.
            runViewModel.RunOverlay.IsShowInjectionControlEnabled = false;
            SelectedViewModel = runViewModel;
        }

        public object SelectedViewModel
        {
            get { return _selectedViewModel; }
            private set
            {
                // For object, == compares references. Reassigning the same instance therefore
                // raises no redundant PropertyChanged.
                if (_selectedViewModel == value)
                {
                    return;
                }

                _selectedViewModel = value;
                RaisePropertyChanged(() => SelectedViewModel);
            }
        }

        public HelpPages FindHelpTopic()
        {
            // The as-cast gives null when the child is some other type or has already been cleared
            // by Dispose.
            RunViewModel runViewModel = SelectedViewModel as RunViewModel;

            if (runViewModel != null)
            {
                return runViewModel.FindHelpTopic();
            }

            // Fallback to default help: The window containing this control.
            return HelpPages.ContainerWindow;
        }

        protected override void Dispose(bool disposing)
        {
            // The guard means only the first Dispose call disposes the child. base.Dispose still
            // runs on every call.
            if (!_disposed)
            {
                if (disposing)
                {
                    // The child is disposed and then cleared through the setter. The setter raises
                    // PropertyChanged, so bound views drop their reference to the disposed child.
                    if (SelectedViewModel != null && SelectedViewModel is RunViewModel)
                    {
                        (SelectedViewModel as RunViewModel)?.Dispose();
                        SelectedViewModel = null;
                    }
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
