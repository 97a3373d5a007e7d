using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.Common.GxP;
using Solrato.Platform20.Control.Interfaces.Navigation;
using Solrato.Platform20.Control.ToolDriver.Factory;
using Solrato.Platform20.Control.ToolDriver.Models;

namespace Solrato.Platform20.Control.ToolDriverPresentation.ViewModels
{
    /// <summary>
    /// Base for a guided setup flow whose pages are held in NavigationSteps; each step's Index is
    /// one-based, so step N sits at NavigationSteps[N - 1].
    /// </summary>
    public abstract class ToolDriverViewModelBase<TModel>
        : FolderItemNavigationFlowViewModelBase<TModel>
    {
        private ToolDriverNavigationStepViewModel _currentStep;
        private bool _disposed;
        internal StateContext StateContext { get; set; }

        /// <summary>
        /// Get the current navigation step.
        /// </summary>
        public ToolDriverNavigationStepViewModel CurrentStep
        {
            get { return _currentStep; }
            set
            {
                // Reassigning the same step is a no-op, so no IsSelected toggling and no change
                // notification happen.
                if (_currentStep == value)
                {
                    return;
                }

                // Only one step is ever marked selected: the old one is cleared before the new one
                // is set.
                if (_currentStep != null)
                {
                    _currentStep.IsSelected = false;
                }

                _currentStep = value;

                if (_currentStep != null)
                {
                    _currentStep.IsSelected = true;
                }

                RaisePropertyChanged(() => CurrentStep);
            }
        }

        public DelegateCommand ShowPreviousStepCommand { get; set; }

        /// <summary>
        /// GetPreviousStep
        /// </summary>
        /// <returns>Return the previous step.</returns>
        protected ToolDriverNavigationStepViewModel GetPreviousStep()
        {
            return GetPreviousStep(CurrentStep);
        }

        /// <summary>
        /// Assumes step is not null; a null step throws when its Index is read.
        /// </summary>
        private ToolDriverNavigationStepViewModel GetPreviousStep(ToolDriverNavigationStepViewModel step)
        {
            // If there is not at least two steps or we are on the first step, previous step does not exists.
            if (NavigationSteps.Count <= 1 || step.Index < 2)
            {
                return null;
            }

            // Since the index is one-based we need to subtract two to adjust for the zero based index.
            return NavigationSteps[step.Index - 2];
        }

        /// <summary>
        /// Show the previous step.
        /// </summary>
        protected virtual void ShowPreviousStep()
        {
            // May set CurrentStep to null when already on the first step; command states are
            // refreshed afterwards so the buttons reflect the new position.
            CurrentStep = GetPreviousStep();
            UpdateCommands();
        }

        public DelegateCommand ShowNextStepCommand { get; set; }

        /// <summary>
        /// Get the next step.
        /// </summary>
        /// <returns>Returns the next step.</returns>
        protected ToolDriverNavigationStepViewModel GetNextStep()
        {
            return GetNextStep(CurrentStep);
        }

        /// <summary>
        /// Because Index is one-based, NavigationSteps[step.Index] is the following step. For
        /// example, with 3 steps, step 2 yields index 2, which is step 3, and step 3 yields null.
        /// </summary>
        private ToolDriverNavigationStepViewModel GetNextStep(ToolDriverNavigationStepViewModel step)
        {
            if (step.Index < NavigationSteps.Count)
            {
                return NavigationSteps[step.Index];
            }

            return null;
        }

        public DelegateCommand ShowCloseCommand { get; set; }

        /// <summary>
        /// Get/set the tool driver wizard pages.
        /// </summary>
        public ObservableCollection<ToolDriverNavigationStepViewModel> NavigationSteps { get; protected set; }

        /// <summary>
        /// The instance of the tool driver model this tool driver wizard is concerned with
        /// </summary>
        public ToolDriverModel ToolDriverModel { get; set; }

        /// <summary>
        /// Create a tool driver view model.
        /// </summary>
        /// <param name="model">The model that this view model is a wrapper for.</param>
        /// <param name="mainNavigationControl">The main navigation control that will handle our main navigation.</param>
        protected ToolDriverViewModelBase(TModel model, IMainNavigationControl mainNavigationControl)
            : base(model, mainNavigationControl)
        {
            NavigationSteps = new ObservableCollection<ToolDriverNavigationStepViewModel>();
        }

        protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {}

        /// <summary>
        /// Remove all pages after the specified index, if any exist.
        /// </summary>
        /// <param name="index">The index to remove. Not zero-based.</param>
        protected void RemoveAllPagesFrom(int index)
        {
            int pagesToRemove = NavigationSteps.Count - index - 1;
            if (pagesToRemove <= 0)
            {
                return;
            }

            // Always works on position index + 1, because each RemoveAt shifts the next page into
            // that slot.
            for (int i = 1; i <= pagesToRemove; i++)
            {
                // kolla om nästa steg har en checkbox...
                if (NavigationSteps[index + 1].Content.Model is CheckBoxPage)
                {
                    CheckBoxPage currentPage = NavigationSteps[index + 1].Content.Model as CheckBoxPage;
                    foreach (CheckBox checkBox in currentPage.CheckOptionList)
                    {
                        foreach (Experiment exp in checkBox.ExperimentList)
                        {
                            NavigationSteps[index + 1].Content.Model.RuntimePredictor?.TimeOfAllSteps.RemoveExperiment(NavigationSteps[index + 1].Content.Model.Name + exp.Name);
                        }
                    }
                }
                // koll onm nästa steg har experiment
                foreach (Experiment exp in NavigationSteps[index + 1].Content.Model.ExperimentList)
                {
                    NavigationSteps[index + 1].Content.Model.RuntimePredictor?.TimeOfAllSteps.RemoveExperiment(NavigationSteps[index + 1].Content.Model.Name + exp.Name);
                }
                // The page is disposed before it is taken out of the collection, so it is released
                // while it is still reachable.
                NavigationSteps[index + 1].Dispose();
                NavigationSteps.RemoveAt(index + 1);
            }
        }

        private void RemoveAllPages()
        {
            if (this.NavigationSteps == null || this.NavigationSteps.Count == 0)
            {
                return;
            }

            // Disposes pages from last to first and then clears the list in one step.
            for (int i = this.NavigationSteps.Count - 1; i > -1; i--)
            {
                this.NavigationSteps[i].Dispose();
            }
            this.NavigationSteps.Clear();
        }

        /// <summary>
        /// Update internal state and state depending on internal
        /// state for this tool driver.
        /// </summary>
        protected void UpdateCommands()
        {
            ShowPreviousStepCommand.RaiseCanExecuteChanged();
            ShowNextStepCommand.RaiseCanExecuteChanged();
            CloseCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing">
        /// Indicates wether should perform managed or unmanaged cleanup.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The guard makes repeated Dispose calls remove the pages only once; the base class is
            // still called every time.
            if (!this._disposed)
            {
                if (disposing)
                {
                    this.RemoveAllPages();
                }

                this._disposed = true;
            }
            base.Dispose(disposing);
        }
    }

}
