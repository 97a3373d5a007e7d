using System;
using System.Globalization;
using System.Windows;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Immobilization.Business;

namespace Solrato.Platform20.Control.Immobilization.ViewModels
{
    /// <summary>
    /// ViewModel for a FlowCell object
    /// </summary>
    public class FlowCellViewModel : ValidationBase
    {
        #region Members

        private LockState _lockState;
        private bool _isEnabled;
        private bool _isUsed;

        private string _molecularWeight = string.Empty;
        private string _ligand = string.Empty;
        /// <summary>
        /// Ligand names are limited to MaxTextLength (50) characters.
        /// </summary>
        private readonly ValidationString _validationString = new ValidationString(false, MaxTextLength);
        /// <summary>
        /// Molecular weight must lie between 1 and 10^9 (Math.Pow(10, 9) = 1000000000); values
        /// outside are reported as validation errors.
        /// </summary>
        private readonly ValidationDouble _validationDouble = new ValidationDouble(1, Math.Pow(10, 9));

        private bool _disposed;
        private bool _isUpdateFromModel;
        #endregion

        /// <summary>
        /// Gets the ligand table provider.
        /// </summary>
        /// <value>The ligand table logic provider.</value>
        public ILigandTableLogicProvider LigandTableLogic { get; }

        /// <summary>
        /// Maximum number of characters in the TextBox
        /// </summary>
        public static int MaxTextLength => 50;

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the ChannelId.
        /// </summary>
        public int ChannelId { get; set; }

        /// <summary>
        /// Gets or sets the ObjectId.
        /// </summary>
        public int ObjectId { get; set; }

        /// <summary>
        /// Gets the CycleId.
        /// </summary>
        public int CycleId { get; private set; }


        /// <summary>
        /// Gets or sets the MolecularWeight.
        /// </summary>
        public string MolecularWeight
        {
            get { return _molecularWeight; }
            set
            {
                // An empty or null value is stored as is and clears earlier errors, so a cleared
                // field never shows a stale validation message.
                if (string.IsNullOrEmpty(value))
                {
                    _molecularWeight = value;
                    CleanPropertyErrors(() => MolecularWeight);
                }
                else if (IsEnabled && LigandTableLogic.GetShowMolecularWeight())
                {
                    // Old errors are cleared before validating, so only the result for the new
                    // value remains.
                    CleanPropertyErrors(() => MolecularWeight);
                    // Dot on input ensures raising property changed, so invariantculture always required when caluclating as text may contain '.'
                    SetViewModelDoubleProperty(value, out _molecularWeight, () => MolecularWeight,
                        v => { _molecularWeight = v.ToString(CultureInfo.InvariantCulture); }, v => _validationDouble.Validate(value));
                }

                // Pushes the edit back to the ligand table only for user edits and only if the
                // flow cell takes part in this cycle; model refreshes set _isUpdateFromModel to
                // avoid writing the same value back.
                if (!_isUpdateFromModel && LigandTableLogic.IsFlowCellEnabledInCycle(CycleId, Id))
                {
                    LigandTableLogic.UpdateLigandFromFlowCell(this);
                }

                // Raised even when the value was rejected or not stored, so the bound text box
                // re-reads the current value.
                RaisePropertyChanged(() => MolecularWeight);
            }
        }

        /// <summary>
        /// Gets or sets the Ligand name.
        /// </summary>
        public string Ligand
        {
            get { return _ligand; }
            set
            {
                // A disabled cell still accepts a name when the lock state equals LockState(true,
                // true).
                if (IsEnabled || _lockState.Equals(new LockState(true, true)))
                {
                    CleanPropertyErrors(() => Ligand);
                    // ignoreTrimming keeps leading and trailing spaces in the ligand name as
                    // typed.
                    SetViewModelStringProperty(value, out _ligand, () => Ligand, v => { _ligand = v; },
                    v => _validationString.Validate(value), true, false);

                    // Model-driven updates must not write back, or the table update would trigger
                    // itself again.
                    if (!_isUpdateFromModel)
                    {
                        LigandTableLogic.UpdateLigandFromFlowCell(this);
                    }

                    RaisePropertyChanged(() => Ligand);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (_isEnabled == value)
                {
                    return; 
                }
                _isEnabled = value;
                RaisePropertyChanged(() => IsEnabled);
            }
        }

        /// <summary>
        /// Gets or sets whether Flow cell is used.
        /// </summary>
        /// <value>
        /// <c>true</c> if flow cell is used; otherwise, <c>false</c>.
        /// </value>
        public bool IsUsed
        {
            get { return _isUsed; }
            set
            {
                if (_isUsed == value)
                {
                    return;
                }
                _isUsed = value;
                RaisePropertyChanged(() => IsUsed);
            }
        }
        
        /// <summary>
        /// Handles LigandTableLogicUpdate: re-reads the ligand object and recomputes the enabled
        /// and used state for this cycle.
        /// </summary>
        private void UpdateFromModel(object sender, EventArgs args)
        {
            // The flag stays set while Ligand and MolecularWeight are assigned below, so those
            // setters skip UpdateLigandFromFlowCell.
            _isUpdateFromModel = true;
            var ligObj = LigandTableLogic.GetLigandObject(ObjectId);
            if (ligObj.CycleId == CycleId)
            {
                // For duplicate non act/deact declared objects in act/no-act packet the flow cells are only disabled 
                // if the ligand objects are overwritten due to other edits (e.g. via ligand edit, subInject addition)
                // In such case the flow cells are enabled only if the CycleId is the same. For disabled ligand objects only IsUsed is updated
                // its new state is only displayed in case a flow cell is enabled because of the changes made via this method.
                // (ligObj.CycleId == CycleId) cannot be changed, else cycle column would delete all ligand objects not used anymore in this cycle
                _isEnabled = ligObj.IsUsed && !ligObj.IsActDeact;
                _isUsed = ligObj.IsUsed;
            }
            else
            {
                // A ligand object that belongs to another cycle is shown as neither enabled nor
                // used here.
                _isEnabled = false;
                _isUsed = false;
            }

            // These go through the setters, which only store values while the cell is enabled (or
            // for Ligand, in the special lock state); disabled cells are filled directly below.
            Ligand = ligObj.LigandName;
            MolecularWeight = ligObj.MolecularWeight;
            _isUpdateFromModel = false;

            if (!_isEnabled)
            {
                // for inactive ligand object no getter for display is used, because during duplication the ligand object are invalid and
                // a model access by UI binding engine leads to an exception.
                CleanPropertyErrors(() => Ligand);
                // Backing fields are written directly so no setter logic or model write runs for a
                // disabled cell.
                _ligand = ligObj.LigandName;
                _molecularWeight = ligObj.MolecularWeight;
            }
            // All displayed state is announced at once because the fields were partly changed
            // without notification.
            RaisePropertyChanged(() => Ligand);
            RaisePropertyChanged(() => MolecularWeight);
            RaisePropertyChanged(() => IsLocked);
            RaisePropertyChanged(() => IsEnabled);
            RaisePropertyChanged(() => IsUsed);
        }

        /// <summary>
        /// Gets whether this object is locked for editing.
        /// </summary>
        public bool IsLocked => _lockState.IsLocked;
        public bool IsLockable => _lockState.IsLockable;

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowCellViewModel" /> class.
        /// </summary>
        /// <param name="lockState">State of the lock.</param>
        /// <param name="ligandTableLogicProvider">The ligand table logic provider</param>
        /// <param name="objectId">The ligand object id to create a view model for</param>
        /// <param name="cycleId">The cycle id in which the view model is displayed</param>
        public FlowCellViewModel(LockState lockState, ILigandTableLogicProvider ligandTableLogicProvider, int objectId, int cycleId)
        {
            // The lock state is fixed for the lifetime of this view model; IsLocked and IsLockable
            // always reflect it.
            _lockState = lockState;
            LigandTableLogic = ligandTableLogicProvider;
            ObjectId = objectId;
            CycleId = cycleId;

            // Id and ChannelId come from the ligand object, so any passed-in values are
            // overwritten.
            var ligObj = ligandTableLogicProvider.GetLigandObject(objectId);
            Id = ligObj.FlowCellId;
            ChannelId = ligObj.ChannelId;

            // Enabled and used state must be set before Ligand and MolecularWeight, because the
            // setters check IsEnabled.
            _isUpdateFromModel = true;
            if (ligObj.CycleId == CycleId)
            {
                _isEnabled = ligObj.IsUsed && !ligObj.IsActDeact;
                _isUsed = ligObj.IsUsed;
            }
            else
            {
                _isUsed = false;
                _isEnabled = false;
            }

            Ligand = ligObj.LigandName;
            MolecularWeight = ligObj.MolecularWeight;
            _isUpdateFromModel = false;

            // The subscription is removed in Dispose; without disposing, the logic provider keeps
            // this view model alive.
            LigandTableLogic.LigandTableLogicUpdate += UpdateFromModel;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Only unsubscribed on explicit disposal; a finalizer path must not touch
                    // other managed objects.
                    LigandTableLogic.LigandTableLogicUpdate -= UpdateFromModel;
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
