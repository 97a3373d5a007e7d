/*
 * Manages editing of one AffinityRangeSeriesSettingsModel through an EditTransactionHandler, to
 * which it supplies the clone, compare, add and remove callbacks. Edits go to a clone of the
 * original model, or of a fresh default model after ResetToDefaultModel, rather than to the
 * original itself. The committed model is kept separately, and CommittedOrEditCloneModel prefers
 * it over the clone in progress.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    using Evaluation.EvaluationManagement.EditTransactionHandling;

    public sealed class AffinityRangeSeriesSettingsTransactionHandler : IEditTransactionHandlerCallback
    {
        #region members

        /// <summary>
        /// Never null: a null constructor argument is replaced by a default model.
        /// </summary>
        private readonly AffinityRangeSeriesSettingsModel _originalModel;
        private readonly EditTransactionHandler _editTransactionHandler;
        /// <summary>
        /// A separate default instance that is only cloned and never handed out, so edits cannot
        /// alter it.
        /// </summary>
        private readonly AffinityRangeSeriesSettingsModel _defaultModel;

        private AffinityRangeSeriesSettingsModel _editCloneModel;
        private AffinityRangeSeriesSettingsModel _committedModel;

        /// <summary>
        /// Read in CreateCloneForEdits to choose the default model instead of the original as the
        /// clone source.
        /// </summary>
        private bool _isResetToDefaultModel;

        #endregion

        #region (De)Construction

        public AffinityRangeSeriesSettingsTransactionHandler(AffinityRangeSeriesSettingsModel originalModel)
        {
            _originalModel = originalModel ?? CreateDefaultModel();
            _editTransactionHandler = new EditTransactionHandler(this);
            _defaultModel = CreateDefaultModel();
        }

        private static AffinityRangeSeriesSettingsModel CreateDefaultModel()
        {
            return new AffinityRangeSeriesSettingsModel(AffinityRangeSeriesSettingsModel.CreateDefaultEntity());
        }

        #endregion
        #region properties
        public AffinityRangeSeriesSettingsModel EditCloneModel
        {
            // Throws while no clone exists, that is, before an edit has begun or after the clone
            // was cleared.
            get => _editCloneModel ?? throw new InvalidOperationException("The edit clone model is null.");
            private set => _editCloneModel = value;
        }

        /// <summary>
        /// Null when nothing is committed and no clone exists; unlike EditCloneModel, it does not
        /// throw.
        /// </summary>
        public AffinityRangeSeriesSettingsModel CommittedOrEditCloneModel => _committedModel ?? _editCloneModel;

        #endregion

        #region public methods

        /// <summary>
        /// Rolls back an edit in progress first, so the new transaction starts from a fresh clone.
        /// </summary>
        public void RestartEdit()
        {
            if (_editTransactionHandler.IsEditing)
            {
                _editTransactionHandler.RollbackEditTransaction();
            }

            _editTransactionHandler.BeginEditTransaction();
        }

        public void ResetToDefaultModel()
        {
            if (_editTransactionHandler.IsEditing)
            {
                _editTransactionHandler.RollbackEditTransaction();
            }

            // Set before BeginEditTransaction so that the clone made for the new transaction is
            // taken from the default model.
            _isResetToDefaultModel = true;
            _editTransactionHandler.BeginEditTransaction();
        }

        public void Commit()
        {
            _editTransactionHandler.CommitEditTransaction();
        }

        #endregion

        #region interface IEditTransactionHandlerCallback

        void IEditTransactionHandlerCallback.CreateCloneForEdits()
        {
            EditCloneModel = (_isResetToDefaultModel
                ? _defaultModel
                : _originalModel).Clone();
        }

        void IEditTransactionHandlerCallback.ClearCloneForEdits()
        {
            EditCloneModel = null;
        }

        IEnumerable<object> IEditTransactionHandlerCallback.OriginalItems => new[] {_originalModel};

        IEnumerable<object> IEditTransactionHandlerCallback.EditCloneItems => new[] { EditCloneModel };

        /// <summary>
        /// object.Equals calls the model's value Equals, so an unchanged clone compares equal to
        /// the original, and two nulls also compare equal.
        /// </summary>
        bool IEditTransactionHandlerCallback.AreEqual(object originalItem, object editCloneItem) =>
            Equals(originalItem, editCloneItem);

        void IEditTransactionHandlerCallback.RemoveItem(object itemToRemove)
        {
            // Clears the committed model only when the item equals it by value; any other item is
            // ignored.
            if (!Equals(itemToRemove, _committedModel))
            {
                return;
            }

            _committedModel = null;
        }

        void IEditTransactionHandlerCallback.AddItem(object itemToAdd)
        {
            // Only an AffinityRangeSeriesSettingsModel can become the committed model; any other
            // type throws.
            if (!(itemToAdd is AffinityRangeSeriesSettingsModel itemToAddTyped))
            {
                throw new InvalidOperationException("Item cannot be added since it has the wrong type.");
            }

            _committedModel = itemToAddTyped;
        }

        #endregion
    }
}
