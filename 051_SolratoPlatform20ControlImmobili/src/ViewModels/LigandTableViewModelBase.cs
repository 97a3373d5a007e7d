/*
 * Base for ligand table view models. It holds the shared flow-cell collection, the current assay
 * step, and a lock state that is exposed only through IsLocked and IsLockable. ResetAssayStep
 * swaps the assay step without rebuilding the table. The two virtual hooks do nothing here;
 * derived tables override them to raise property notifications.
 */
namespace Solrato.Platform20.Control.Immobilization.ViewModels
{
    using System.Collections.ObjectModel;

    using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
    using Solrato.Platform20.Common.Validation;
    using Solrato.Platform20.Control.Common;

    public class LigandTableViewModelBase : ValidationBase
    {
        protected AssayStepImmobilization AssayStep { get; set; }

        /// <summary>
        /// Kept private so callers can read the lock flags but cannot replace or change the lock
        /// state object.
        /// </summary>
        private LockState LockState { get; }

        public bool IsLocked => LockState.IsLocked;

        public bool IsLockable => LockState.IsLockable;

        public virtual bool IsAddMolecularWeights { get; set; }

        public ObservableCollection<FlowCellViewModel> FlowCellsCollection { get; }

        public LigandTableViewModelBase(ObservableCollection<FlowCellViewModel> flowCellsCollection, LockState lockState, AssayStepImmobilization assayStep)
        {
            FlowCellsCollection = flowCellsCollection;
            LockState = lockState;
            AssayStep = assayStep;
        }

        /// <summary>
        /// Empty by default, so calling it on a base instance has no effect.
        /// </summary>
        public virtual void UpdateViewModelsReferringToData()
        {
        }

        public virtual void OnChannelSelectionChanged()
        {
        }

        public void ResetAssayStep(AssayStepImmobilization assayStep)
        {
            AssayStep = assayStep;
        }
    }
}
