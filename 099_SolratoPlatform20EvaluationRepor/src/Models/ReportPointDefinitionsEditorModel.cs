/*
 * Holds the report point definitions behind the editor and lets them be changed inside an edit
 * transaction. While the handler reports editing, every read and write goes through the edit-state
 * property to a working clone, and the original stays as it was. The callback members let the
 * handler create and clear that clone, list original and clone items, compare them, and add or
 * remove items. Call order matters: BeginDefinitionsEdits must come before any add, update or
 * remove, because these throw unless the handler reports editing or committing. Committing is
 * followed by recreating all report points through the data provider.
 */
namespace Solrato.Platform20.Evaluation.ReportPointDefinitionsEditor.Models
{
    using System;
    using System.Collections.Generic;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
    using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
    using Solrato.Platform20.Evaluation.EvaluationManagement.EditTransactionHandling;
    using System.Linq;
    using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;

    /// <summary>
    /// Model for the custom report point definitions
    /// </summary>
    public sealed class ReportPointDefinitionsEditorModel : IEditTransactionHandlerCallback
    {
        #region Fields
        /// <summary>
        /// Created last in the constructor with this instance as its callback; its IsEditing and
        /// IsCommitting flags decide which model is used and whether changes are accepted.
        /// </summary>
        private readonly EditTransactionHandler _editTransactionHandler;
        private readonly IReportPointDefinitionsEditorDataProvider _dataProvider;
        private readonly ReportPointDefinitionsModel _reportPointDefinitionsModel;
        /// <summary>
        /// Working copy made by CreateCloneForEdits from the original model and set back to null by
        /// ClearCloneForEdits; it is only read while IsEditing is true.
        /// </summary>
        private ReportPointDefinitionsModel _editReportPointDefinitionsModelClone;
        #endregion  

        #region Properies
        /// <summary>
        /// Routes every read and write in this class: the clone while editing, otherwise the
        /// original. If the handler is committing but no longer editing, writes made at that point
        /// land in the original model.
        /// </summary>
        public ReportPointDefinitionsModel ReportPointDefinitionsModelDependentOnEditState => _editTransactionHandler.IsEditing ? _editReportPointDefinitionsModelClone : _reportPointDefinitionsModel;

        public IEnumerable<ReportPointDefinitionModel> UsedReportPointDefinitions => ReportPointDefinitionsModelDependentOnEditState.UsedReportPointDefinitions;

        /// <summary>
        /// Fixed at construction. When dual injection is off, this holds a deferred LINQ filter
        /// over the provider's sequence, which runs again each time it is enumerated.
        /// </summary>
        public IEnumerable<InjectionTypeAndSubInjectionAndDissociationModel> AvailableInjectionTypesAndSubInjections { get; }

        #endregion

        public ReportPointDefinitionsEditorModel(
            IReportPointDefinitionsEditorDataProvider dataProvider, 
            ReportPointDefinitionsModel reportPointDefinitionsModel, 
            bool isDualInjectionFeatureAvailable)
        {
            _dataProvider = dataProvider;
            _reportPointDefinitionsModel = reportPointDefinitionsModel;
            // Must follow the _dataProvider assignment because the lookup reads the provider.
            AvailableInjectionTypesAndSubInjections = GetAvailableInjectionTypesAndSubInjections(isDualInjectionFeatureAvailable);
            _editTransactionHandler = new EditTransactionHandler(this);
        }

        private IEnumerable<InjectionTypeAndSubInjectionAndDissociationModel> GetAvailableInjectionTypesAndSubInjections(bool isDualInjectionFeatureAvailable)
        {
            var availableInjectionTypeAndSubInjectionTypes = _dataProvider.CreateAvailableInjectionTypesAndSubInjections();

            // Example: with the feature off, any entry whose injection type is Dual is left out,
            // whatever its sub-injection; with it on, the provider's sequence is returned as it
            // is.
            return isDualInjectionFeatureAvailable
                ? availableInjectionTypeAndSubInjectionTypes
                : availableInjectionTypeAndSubInjectionTypes.Where(i => (i.InjectionTypeAndSubInjection.InjectionType != InjectionDataModelType.Dual));
        }

        /// <summary>
        /// Check if the report point definition name exists
        /// </summary>
        public bool NameExists(string reportPointDefinitionName)
        {
            // While editing, this answers against the clone, so names added in the current edit
            // already count as taken.
            return ReportPointDefinitionsModelDependentOnEditState.NameExists(reportPointDefinitionName);
        }

        #region Model update Methods

        /// <summary>
        /// Adds a report point definitione to the model
        /// </summary>
        public void AddReportPointDefinition(ReportPointDefinitionModel reportPointDefinition)
        {
            // Changes are accepted only while editing or committing; at any other time, such as
            // before BeginDefinitionsEdits, this throws InvalidOperationException.
            if(!_editTransactionHandler.IsEditing && !_editTransactionHandler.IsCommitting)
            {
                throw new InvalidOperationException("Not allowed to add a report point definition in the current edit state.");
            }

            // Goes to whichever model the edit-state property selects at this moment.
            ReportPointDefinitionsModelDependentOnEditState.AddCustomReportPointDefinition(reportPointDefinition);
        }

        /// <summary>
        /// Removes a report point definition from the model
        /// </summary>
        /// <param name="reportPointDefinition">Definition to remove</param>
        public void RemoveReportPointDefinition(ReportPointDefinitionModel reportPointDefinition)
        {
            // The null check runs before the state check, so a null argument throws
            // ArgumentNullException even outside an edit.
            if (reportPointDefinition == null)
            {
                throw new ArgumentNullException(nameof(reportPointDefinition));
            }

            if (!_editTransactionHandler.IsEditing && !_editTransactionHandler.IsCommitting)
            {
                throw new InvalidOperationException("Not allowed to remove a report point definition in the current edit state.");
            }

            // Only the name is passed on, so the definition to remove is identified by its name
            // rather than by this instance.
            ReportPointDefinitionsModelDependentOnEditState.RemoveCustomReportPointDefinition(reportPointDefinition.Name);
        }

        /// <summary>
        /// Updates a report point definition
        /// </summary>
        public void UpdateReportPointDefinition(ReportPointDefinitionModel originalReportPointDefinition, ReportPointDefinitionModel updatedReportPointDefinition)
        {
            if (!_editTransactionHandler.IsEditing && !_editTransactionHandler.IsCommitting)
            {
                throw new InvalidOperationException("Not allowed to update a report point definition in the current edit state.");
            }

            // Both the definition being replaced and its replacement go to the model selected by
            // edit state; unlike removal, no null check is made here.
            ReportPointDefinitionsModelDependentOnEditState.UpdateCustomReportPointDefinition(originalReportPointDefinition, updatedReportPointDefinition);
        }

        /// <summary>
        /// Creates a list of report point definitions that can be choosen as a relative report point for a 
        /// provided report point.
        /// </summary>
        public IEnumerable<ReportPointDefinitionModel> GetPossibleRelativeReportPointDefinitions(ReportPointDefinitionModel reportPointDefinitionModel)
        {
            // While editing, this reads the clone, so definitions added in the current edit can
            // already be offered as relative choices.
            return ReportPointDefinitionsModelDependentOnEditState.GetPossibleRelativeReportPointDefinitions(reportPointDefinitionModel);
        }

        /// <summary>
        /// Recreate report points for all runs
        /// </summary>
        private void RecreateReportPointsInAllRuns()
        {            
            // Called only from CommitDefinitionsEdits, after the commit.
            _dataProvider.RecreateAllReportPoints();
        }
        #endregion

        public void BeginDefinitionsEdits()
        {
            // Must be called before any add, update or remove; the editor view model calls it in
            // its constructor.
            _editTransactionHandler.BeginEditTransaction();
        }

        public void CommitDefinitionsEdits()
        {
            // The commit runs first, so the recreation starts only after the handler's commit has
            // returned; if the commit throws, no recreation happens.
            _editTransactionHandler.CommitEditTransaction();
            RecreateReportPointsInAllRuns();
        }

        public void RollbackDefinitionsEdits()
        {
            _editTransactionHandler.RollbackEditTransaction();
        }

        public bool HasEdits => _editTransactionHandler.HasEdits;

        public bool IsEditing => _editTransactionHandler.IsEditing;

        #region IEditTransactionHandlerCallback

        void IEditTransactionHandlerCallback.CreateCloneForEdits()
        {
            // The clone is taken from the original, so each edit session starts from the committed
            // state and not from an earlier clone.
            _editReportPointDefinitionsModelClone = _reportPointDefinitionsModel.Clone();
        }

        void IEditTransactionHandlerCallback.ClearCloneForEdits()
        {
            // Releases the working copy; EditCloneItems reads this field, so it needs a clone to
            // exist.
            _editReportPointDefinitionsModelClone = null;
        }

        /// <summary>
        /// Lists all definitions, used or not, as plain objects for the handler to match against
        /// the clone's items.
        /// </summary>
        IEnumerable<object> IEditTransactionHandlerCallback.OriginalItems => _reportPointDefinitionsModel.ReportPointDefinitions;

        IEnumerable<object> IEditTransactionHandlerCallback.EditCloneItems => _editReportPointDefinitionsModelClone.ReportPointDefinitions;

        bool IEditTransactionHandlerCallback.AreEqual(object originalItem, object editCloneItem)
        {
            // Both arguments must be ReportPointDefinitionModel instances; a null or any other
            // type throws InvalidOperationException instead of returning false.
            var model = originalItem as ReportPointDefinitionModel;
            if (model == null)
            {
                throw new InvalidOperationException("An object of the correct type must be passed.");
            }

            var clone = editCloneItem as ReportPointDefinitionModel;
            if (clone == null)
            {
                throw new InvalidOperationException("An object of the correct type must be passed.");
            }

            // Equality is decided by the definition model's own Equals.
            return model.Equals(clone);
        }

        void IEditTransactionHandlerCallback.RemoveItem(object itemToRemove)
        {
            var model = itemToRemove as ReportPointDefinitionModel;
            if (model == null)
            {
                throw new InvalidOperationException("An object of the correct type must be passed.");
            }

            // Routed through the public method, so its null and edit-state checks apply and
            // removal is by name.
            RemoveReportPointDefinition(model);
        }

        void IEditTransactionHandlerCallback.AddItem(object itemToAdd)
        {
            var model = itemToAdd as ReportPointDefinitionModel;
            if (model == null)
            {
                throw new InvalidOperationException("An object of the correct type must be passed.");
            }

            // Routed through the public method, so it succeeds only while editing or committing.
            AddReportPointDefinition(model);
        }

        #endregion
    }
}
