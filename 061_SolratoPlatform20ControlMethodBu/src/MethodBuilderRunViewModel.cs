/*
 * Wraps a Run model for the folder-item navigation flow and shows it through one inner
 * RunViewModel. The constructor builds that RunViewModel from the services it is given and stores
 * it in SelectedViewModel, which a view binds to. FindHelpTopic asks the inner view model for the
 * help page and falls back to a fixed page when there is none. Dispose disposes the inner view
 * model once, clears SelectedViewModel and then always passes the call on to the base class.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Resources.Components.Masthead;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.SecurityManagement.Navigation;
using Solrato.Platform20.Control.ApplicationManagement.ViewModels;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.Navigation;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Control.Interfaces.InteractiveRun;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.GxP.ViewModels;
using Solrato.Platform20.Common.Services; 
using Solrato.Platform20.Control.Interfaces.CycleSelector;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels
{
    /// <summary>
    /// Run view model for running a MethodBuilder method
    /// </summary>
    public class MethodBuilderRunViewModel : FolderItemNavigationFlowViewModelBase<Run>
    {   
        #region fields
        /// <summary>
        /// Holds the inner RunViewModel after construction and null after disposal; its type is
        /// object, so callers test it with `as RunViewModel`.
        /// </summary>
        private object _selectedViewModel;
        /// <summary>
        /// Guards against disposing the inner view model twice.
        /// </summary>
        private bool _disposed;
        #endregion fields

        #region constructors
        public MethodBuilderRunViewModel([NotNull] Run model, Method method, IMainNavigationControl mainNavigationControl, IHelpManager help, IShowMethodCallback showMethodCallback, IZoomControl zoom, AssayManager assayManager, IControlSoftware controlSoftware,
            IRunMethodTemplateProvider runMethodTemplateProvider,
            SolratoSessionInfo session, INavigator navigator, IDialogService dialogService, ILogHandler logHandler, ISaveService saveService)
            : base(model, mainNavigationControl)
        {
            // The base constructor has already run with the model by now, because a base call runs
            // before the constructor body; this check only stops the rest of the setup.
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            // The run's name at construction time becomes the display name; later renames of the
            // model are not picked up here.
            DisplayName = model.Name;
            // The same model, method and services are passed on unchanged; a fresh CycleSelector
            // is created for each run view.
            var runPanelViewModel = new RunViewModel(mainNavigationControl, model, method, assayManager, help, showMethodCallback, zoom, controlSoftware, session, navigator, dialogService, logHandler, new CycleSelector(), null, false, false, runMethodTemplateProvider, saveService);
            SelectedViewModel = runPanelViewModel;
        }
        #endregion constructors

        #region properties
        /// <summary>
        /// Gets the selected view model
        /// </summary>
        public object SelectedViewModel
        {
            get { return _selectedViewModel; }
            private set
            {
                // The comparison is by reference, so a change notification is raised only when a
                // different object, or null, is assigned.
                if (_selectedViewModel != value)
                {
                    _selectedViewModel = value;
                    RaisePropertyChanged(() => SelectedViewModel);
                }
            }
        }
        #endregion properties

        #region methods
        /// <summary>
        /// Map tabs for help
        /// </summary>
        /// <returns>help page based on which tab is highlighted</returns>
        public HelpPages FindHelpTopic()
        {
            // SelectedViewModel is null after Dispose, so the `as` cast yields null and the fixed
            // fallback page is returned.
            RunViewModel runPanel = SelectedViewModel as RunViewModel;
            
            if (runPanel != null)
            {
                return runPanel.FindHelpTopic();
            }

            return HelpPages.MethodBuilderRun;
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // Only a managed dispose (disposing true) touches the inner view model; a call
                // with disposing false just marks the object as disposed.
                if (disposing && (SelectedViewModel != null && SelectedViewModel is RunViewModel))
                {
                    RunViewModel runViewModel = SelectedViewModel as RunViewModel;
                    if (runViewModel != null)
                    {
                        runViewModel.Dispose();
                    }
                    // Clearing the property raises a change notification, so any bound view lets
                    // go of the disposed run view.
                    SelectedViewModel = null;
                }
                _disposed = true;
            }
            // This runs on every call, including repeated ones, so the base class must cope with
            // being disposed more than once.
            base.Dispose(disposing);
        }

        #endregion methods

    }
}
