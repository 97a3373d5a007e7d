/*
 * Hosts a single Run in the tool driver by wrapping it in a RunViewModel exposed as
 * SelectedViewModel. Help lookup is forwarded to that view model, with a run-list fallback, and
 * disposal disposes it and clears the reference.
 */
using System;
using System.Linq.Expressions;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.GxP.ViewModels;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Resources.Components.Masthead;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.SecurityManagement.Navigation;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.ApplicationManagement.ViewModels;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.CycleSelector;
using Solrato.Platform20.Control.Interfaces.InteractiveRun;
using Solrato.Platform20.Control.Interfaces.Navigation;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ToolDriverPresentation.ViewModels
{
    public class ToolDriverRunViewModel : ToolDriverViewModelBase<Run>
    {
        private object _selectedViewModel;

        public object SelectedViewModel
        {
            get
            {
                return _selectedViewModel;
            }
            // Private setter: only the constructor and Dispose change it, and change is announced
            // only when the reference differs.
            private set
            {
                if (_selectedViewModel == value)
                {
                    return;
                }

                _selectedViewModel = value;
                RaisePropertyChanged(() => SelectedViewModel);
            }
        }

        public ToolDriverRunViewModel(Run model, IMainNavigationControl mainNavigationControl, IHelpManager help, IZoomControl zoom, AssayManager assayManager, IControlSoftware controlSoftware, IRunMethodTemplateProvider runMethodTemplateProvider, SolratoSessionInfo session, INavigator navigator, IDialogService dialogService, Solrato.Platform20.Common.Logging.ILogHandler logHandler, ISaveService saveService)
            : base(model, mainNavigationControl)
        {
            // The base constructor has already received the model when this check runs; a null
            // model throws before any RunViewModel is built.
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            DisplayName = model.Name;
            SelectedViewModel = new RunViewModel(mainNavigationControl, model, null, assayManager, help, null, zoom, controlSoftware, session, navigator, dialogService, logHandler, new CycleSelector(), null, false, false, runMethodTemplateProvider, saveService);
        }

        /// <summary>
        /// Returns the help topic of the wrapped RunViewModel, or the runs-list page when there is
        /// none, for example after Dispose has cleared it.
        /// </summary>
        public HelpPages FindHelpTopic()
        {
            if (SelectedViewModel is RunViewModel)
            {
                return ((RunViewModel)SelectedViewModel).FindHelpTopic();
            }

            return HelpPages.RunsList;
        }

        private bool _disposed;

        protected override void Dispose(bool disposing)
        {
            // The wrapped view model is disposed and cleared only on the first call with disposing
            // true; base.Dispose(disposing) runs on every call.
            if (!_disposed)
            {
                if (disposing)
                {
                    if (SelectedViewModel != null)
                    {
                        var runViewModel = SelectedViewModel as RunViewModel;
                        if (runViewModel != null)
                        {
                            runViewModel.Dispose();
                            // Clearing the reference raises a SelectedViewModel change, so bound
                            // views drop the disposed run view.
                            SelectedViewModel = null;
                        }
                    }
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
