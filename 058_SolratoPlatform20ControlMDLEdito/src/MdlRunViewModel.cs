using System;
using System.Linq.Expressions;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.GxP.ViewModels;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Resources.Components.Masthead;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.SecurityManagement.Navigation;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.ApplicationManagement.ViewModels;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.CycleSelector;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.Interfaces.InteractiveRun;
using Solrato.Platform20.Control.Interfaces.Navigation;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.MDLEditor.ViewModels
{
    /// <summary>
    /// MDLRunViewModel is used for a run executed using an MDL method (.NET object controlling the system) as opposed
    /// to a user-defined method (MethodBuilder)
    /// </summary>
    public class MdlRunViewModel : MdlEditorViewModelBase<Run>
    {
        private object _selectedViewModel;
        private bool _disposed;

        /// <summary>
        /// Initialize ViewModel for MDL run
        /// </summary>
        /// <param name="model">
        /// The Run instance to view the method run for
        /// </param>
        /// <param name="controlService">
        /// The control Service. 
        /// </param>
        /// <param name="mainNavigationControl">
        /// The main Navigation Control. 
        /// </param>
        /// <param name="assayManager">
        /// The assay Manager. 
        /// </param>
        /// <param name="help">
        /// Control of current open help window
        /// </param>
        /// <param name="showMethodCallback">
        /// Shows the method that has generated the run
        /// </param>
        /// <param name="zoom">
        /// The zoom control for handling the zoom state
        /// </param>
        /// <param name="controlSoftware">
        /// The control Software. 
        /// </param>
        /// <param name="runMethodTemplateProvider">
        ///  Access to the methods associated with a Run.
        /// </param>
        /// <param name="dialogService">
        /// Instance of IDialogService
        /// </param>
        /// <param name="session">
        /// Instance of SolratoSessionInfo
        /// </param>
        /// <param name="navigator">
        /// Instance of INavigator
        /// </param>
        /// <param name="logHandler">
        /// The instance of ILogHandler
        /// </param>
        /// <param name="saveService">
        /// The instance of saveService
        /// </param>
        public MdlRunViewModel(
            Run model, 
            IControlService controlService, 
            IMainNavigationControl mainNavigationControl, 
            AssayManager assayManager, 
            IHelpManager help, 
            IShowMethodCallback showMethodCallback, 
            IZoomControl zoom, 
            IControlSoftware controlSoftware, 
            IRunMethodTemplateProvider runMethodTemplateProvider,
            IDialogService dialogService,
            SolratoSessionInfo session,
            INavigator navigator,
            ILogHandler logHandler,
            ISaveService saveService)
            : base(model, controlService, mainNavigationControl, assayManager, controlSoftware,dialogService)
        {
            // The check runs after the base constructor has already received the model, so the
            // base receives a null model before this throws.
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            DisplayName = model.Name;

            // The run is shown through a full RunViewModel. This class owns it and disposes it.
            SelectedViewModel = new RunViewModel(
                mainNavigationControl,
                model,
                null,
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
                false,
                false,
                runMethodTemplateProvider,
                saveService);
        }
        
        /// <summary>
        /// Gets the view model for the currently selected item
        /// </summary>
        public object SelectedViewModel
        {
            get
            {
                return _selectedViewModel;
            }

            private set
            {
                // This is a reference comparison. Setting the same instance again raises no
                // notification.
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
            var mdl = SelectedViewModel as RunViewModel;
            // If no RunViewModel is selected, or it finds no topic, this falls back to the process
            // monitor page.
            return mdl?.FindHelpTopic() ?? HelpPages.NavToProcessMonitor;
        }


        /// <summary>
        /// Callback that is made by the shell when trying to close the application.
        /// </summary>
        /// <returns>
        /// True - close.
        ///         False - don't close
        /// </returns>
        public override bool QueryClosing()
        {
            // all changes are always saved for runs
            return true;
        }

        
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Only a RunViewModel selection is disposed and cleared. Any other object is
                    // left as it is.
                    if (SelectedViewModel != null)
                    {
                        if (SelectedViewModel is RunViewModel runViewModel)
                        {
                            runViewModel.Dispose();                            
                            SelectedViewModel = null;
                        }
                    }
                }
                _disposed = true;                
            }
            // The base Dispose runs afterwards and releases the editor's shared resources.
            base.Dispose(disposing);
        }
    }
}
