/*
 * Coordinates curve markers for a set of per-owner marker models: it creates and tracks those
 * models and listens to each one's requests. When a model asks to change assignments, every owner
 * is asked which changes it denies, the rest are applied once other owners with pending result
 * updates are confirmed through an event, and the denials are reported afterwards. Marker
 * definitions are changed only inside an edit transaction run by an EditTransactionHandler, which
 * calls back into this class to clone, compare, add and remove definitions. Templates are read to
 * seed definitions or written from the current ones.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerDefinitions;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerAssignment;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.EditTransactionHandling;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Manager
{
    /// <summary>
    /// Manages concept of markers and their assignments (local and global) for curves.
    /// This manager maintains the list of marker models (federated view) and is the primary interface
    /// to the application into the marker sub-system.
    /// </summary>
    public sealed class MarkerManager : IDisposable, IEditTransactionHandlerCallback
    {
        #region Members

        /// <summary>
        /// Handlers decide the outcome by setting IsConfirmed on the args; the value left there
        /// after the handlers return decides whether the requested assignment changes are applied.
        /// </summary>
        public event EventHandler<GlobalUpdatesConfirmationRequestEventArgs> GlobalUpdatesConfirmationRequest;
        public event EventHandler<EventArgs> EditMarkerDefinitionsRequest;
        /// <summary>
        /// Raised after the allowed part of a request has been handled, carrying each denying owner
        /// together with the assignments it denied.
        /// </summary>
        public event EventHandler<AssignmentsDeniedEventArgs> AssignmentsDenied;

        /// <summary>
        /// Set to null by Dispose, which a second Dispose call then treats as already done.
        /// </summary>
        private List<MarkerModel> MarkerModelList { get; set; }
        private MarkerTemplatesModel MarkerTemplatesModel { get; }
        private readonly EditTransactionHandler _editTransactionHandler;
        /// <summary>
        /// Holds a copy of the live definitions. CreateCloneForEdits sets it and ClearCloneForEdits
        /// resets it to null; both are callbacks the transaction handler reaches through this
        /// object.
        /// </summary>
        private MarkerDefinitionsModel _editMarkerDefinitionsModelClone;

        private readonly MarkerDefinitionsModel _markerDefinitions;
        /// <summary>
        /// While a transaction is editing, reads and writes go to the clone, so the live
        /// definitions the marker models are bound to stay untouched. Which set a commit uses
        /// depends on what IsEditing reports at that time.
        /// </summary>
        private MarkerDefinitionsModel MarkerDefinitionsDependentOnEditState =>
            _editTransactionHandler.IsEditing ? _editMarkerDefinitionsModelClone : _markerDefinitions;
        internal MarkerDefinitionsModel MarkerDefinitionsForTest => _markerDefinitions;
        internal MarkerDefinitionsModel EditMarkerDefinitionsModelCloneForTestPurposeOnly => _editMarkerDefinitionsModelClone;
        public MarkerAssignmentsModel GlobalMarkerAssignments { get; }

        #endregion

        #region Construction

        public MarkerManager(MarkerTemplatesModel markerTemplatesModel,
                             MarkerDefinitionsModel markerDefinitions,
                             MarkerAssignmentsModel globalMarkerAssignments)
        {
            MarkerModelList = new List<MarkerModel>();
            MarkerTemplatesModel = markerTemplatesModel;
            _markerDefinitions = markerDefinitions;
            GlobalMarkerAssignments = globalMarkerAssignments;
            // Passing this gives the handler the callback members in the
            // IEditTransactionHandlerCallback region.
            _editTransactionHandler = new EditTransactionHandler(this);
        }

        #endregion

        #region Marker model management

        /// <summary>
        /// The new model is bound to the live definitions, even if a transaction is open at that
        /// moment.
        /// </summary>
        public MarkerModel NewMarkerModel(IMarkerModelOwner markerModelOwner,
                                          MarkerAssignmentsModel localMarkerAssignments,
                                          ICurveRelationships curveRelationships)
        {
            // Uses _markerDefinitions directly rather than MarkerDefinitionsDependentOnEditState,
            // so an open transaction's clone is never handed to a model.
            var updater = new MarkerModel(markerModelOwner,
                                          _markerDefinitions,
                                          GlobalMarkerAssignments,
                                          localMarkerAssignments,
                                          curveRelationships);
            AddMarkerModel(updater);
            return updater;
        }

        private void AddMarkerModel(MarkerModel markerModel)
        {
            MarkerModelList.Add(markerModel);
            // Each subscription here is undone in RemoveMarkerModel; without that, a removed model
            // would still route requests into this manager.
            markerModel.MarkerAssignmentsUpdateRequest += MarkerModel_MarkerAssigmentsUpdateRequest;
            markerModel.EditMarkerDefinitionsRequest += MarkerDefinitionModelEditMarkerDefinitionsRequest;
        }

        public void RemoveMarkerModel(MarkerModel markerModel)
        {
            if (markerModel == null) throw new ArgumentNullException(nameof(markerModel));

            // A model that is not in the list is still unsubscribed and disposed, because
            // List.Remove simply returns false.
            MarkerModelList.Remove(markerModel);
            markerModel.MarkerAssignmentsUpdateRequest -= MarkerModel_MarkerAssigmentsUpdateRequest;
            markerModel.EditMarkerDefinitionsRequest -= MarkerDefinitionModelEditMarkerDefinitionsRequest;
            markerModel.Dispose();
        }

        /// <summary>
        /// Wire up to mutual exclusion requirement between marker model owners (curve models).
        /// The requesting marker model will update its owner's status of pending result updates due to
        /// marker assignment changes. When >1 owner has pending updates, ALL owners of ALL models that have been
        /// flagged as needing result updates will be asked for confirmation to update. This will occur on the next
        /// change in markers or assignments made on any model.
        /// </summary>
        private void MarkerModel_MarkerAssigmentsUpdateRequest(object sender, MarkerAssignmentsUpdateRequestEventArgs e)
        {
            // The cast throws InvalidCastException if the event is raised with a sender that is
            // not a MarkerModel.
            var requestingMarkerModel = (MarkerModel)sender;

            // Starts as false so the flag stays false when every change is denied or when the
            // confirmation is refused.
            requestingMarkerModel.GlobalMarkerAssignmentApplied = false;

            // Example: changes [A, B, C], owner 1 denies [B] and owner 2 denies [B, C]. The
            // dictionary holds both lists, the flattened set below is {B, C}, and only [A] goes on
            // to be applied.
            var allDeniedAssignments = CheckForDeniedAssignments(requestingMarkerModel, e.ChangedMarkerAssignments, e.IsRemoved);

            // Deferred LINQ: the flatten and Distinct are re-evaluated each time this sequence is
            // enumerated, including once per Contains call below. Matching uses the default
            // equality of MarkerAssignmentModel.
            var deniedAssignements = allDeniedAssignments.SelectMany(x => x.Value).Distinct();

            var allowedMarkerAssignments =
                e.ChangedMarkerAssignments.Where(a => !deniedAssignements.Contains(a)).ToList();

            if (allowedMarkerAssignments.Any())
            {
                // Allowed changes are applied before the denial is reported, so AssignmentsDenied
                // handlers already see the partial result.
                AssignMarkersIfAllowedByOwners(requestingMarkerModel, allowedMarkerAssignments, e.IsRemoved);
            }

            if (deniedAssignements.Any())
            {
                RaiseAssignmentsDenied(new AssignmentsDeniedEventArgs(allDeniedAssignments));
            }
        }

        /// <summary>
        /// Asks every tracked model's owner, including the requester's own owner, which it can tell
        /// apart through the isRequestingMarkerModel flag. Owners that deny nothing are left out of
        /// the result.
        /// </summary>
        private Dictionary<IMarkerModelOwner, List<MarkerAssignmentModel>> CheckForDeniedAssignments(MarkerModel requestingMarkerModel,
                                                                                          List<MarkerAssignmentModel> markerAssignments,
                                                                                          bool isRemoved)
        {
            var deniedAssignments = new Dictionary<IMarkerModelOwner, List<MarkerAssignmentModel>>();

            foreach (var markerModel in MarkerModelList)
            {
                var isRequestingMarkerModel = markerModel.Equals(requestingMarkerModel);
                var denied = markerModel.Owner.DeniedAssignments(markerAssignments, isRemoved, isRequestingMarkerModel).ToList();

                if (denied.Any())
                {
                    // Keyed by owner, so if two models share one owner, the later model's list
                    // replaces the earlier one.
                    deniedAssignments[markerModel.Owner] = denied;
                }

            }

            return deniedAssignments;
        }

        private void AssignMarkersIfAllowedByOwners(MarkerModel requestingMarkerModel,
                                                    List<MarkerAssignmentModel> assignments, bool isRemoved)
        {
            // Set to true first so that, when no other owner has pending result updates, the
            // changes are applied without raising the confirmation event.
            requestingMarkerModel.GlobalMarkerAssignmentApplied = true;
            var ownersWithPendingResultUpdates = GetOwnersWithPendingResultUpdatesForCurrentChanges(requestingMarkerModel, assignments, isRemoved);

            if (ownersWithPendingResultUpdates.Any())
            {
                var args = new GlobalUpdatesConfirmationRequestEventArgs(ownersWithPendingResultUpdates);

                RaiseGlobalUpdatesConfirmationRequest(args);

                // The handler's answer overrides the default; a refusal leaves the assignments
                // unapplied but the pending-update check below still runs.
                requestingMarkerModel.GlobalMarkerAssignmentApplied = args.IsConfirmed;
            }

            if (requestingMarkerModel.GlobalMarkerAssignmentApplied)
            {
                PerformRequestedMarkerAssigmentUpdates(requestingMarkerModel, assignments, isRemoved);
            }

            // Runs whether or not the changes were applied. It passes null changes, which switches
            // the helper into its notify mode.
            CheckTotalPendingResultUpdates(requestingMarkerModel);
        }

        private void MarkerDefinitionModelEditMarkerDefinitionsRequest(object sender, EventArgs e)
        {
            // Forwards a model's request as the manager's own event, so subscribers receive the
            // manager as sender, not the model.
            RaiseEditMarkerDefinitionsRequest();
        }

        private void CheckTotalPendingResultUpdates(MarkerModel requestingMarkerModel)
        {
            GetOwnersWithPendingResultUpdatesForCurrentChanges(requestingMarkerModel, null, false);
        }

        #endregion

        #region Marker definition management

        public bool HasMarkerDefinitionName(string name)
        {
            // Checks the clone during an edit, so names added but not yet committed count as
            // taken.
            return MarkerDefinitionsDependentOnEditState.HasName(name);
        }

        /// <summary>
        /// Only CurveMarker definitions from the template are used. AddMarkerDefinition throws
        /// unless a transaction is editing or committing, and the template name is recorded and
        /// saved only after every add succeeded.
        /// </summary>
        public void ApplyMarkersFromTemplate(string markerTemplateName)
        {
            // Note:  Since Marker Definitions will be adding the (1), (2) as suffix to make marker names unique,
            // it is important to get back a new MarkerDefinitionsModel from MarkerTemplatesModel instead of referring
            // to a MarkerDefinitionsModel returned by GetMarkerDefinitions().
            MarkerDefinitionsModel markerDefs = new MarkerDefinitionsModel(
                                               MarkerTemplatesModel.CreateMarkerDefinitionsFromTemplate(markerTemplateName));

            foreach (var md in markerDefs.MarkerDefinitionsByType(MarkerDefinitionType.CurveMarker))
            {
                // Renaming against the active set avoids clashes with existing definitions. Each
                // definition added here is then checked against the ones added before it.
                md.Name = GetUniqueMarkerDefinitionName(md.Name);
                // A new definition is built from the name and description, so the template object
                // md itself is not what gets stored.
                AddMarkerDefinition(md.Name, md.Description);
            }

            MarkerTemplatesModel.LastUsedMarkerTemplateName = markerTemplateName;
            MarkerTemplatesModel.Save();
        }

        public MarkerDefinitionModel AddMarkerDefinition(string name, string description)
        {
            var markerDefinition = CreateCurveMarkerDefinition(name, description);
            AddMarkerDefinition(markerDefinition);
            return markerDefinition;
        }

        /// <summary>
        /// Also used by the AddItem callback, which passes in an existing definition object instead
        /// of a newly created one.
        /// </summary>
        private void AddMarkerDefinition(MarkerDefinitionModel markerDefinition)
        {
            // Both states are accepted so the handler can replay added items through this method
            // while committing.
            if (!_editTransactionHandler.IsEditing && !_editTransactionHandler.IsCommitting)
            {
                throw new InvalidOperationException("Not allowed to add marker definitions without beginning an edit transaction.");
            }

            MarkerDefinitionsDependentOnEditState.AddMarkerDefinition(markerDefinition);
        }

        private static MarkerDefinitionModel CreateCurveMarkerDefinition(string name, string description)
        {
            return new MarkerDefinitionModel(name, description, MarkerDefinitionType.CurveMarker);
        }

        /// <summary>
        /// Each removal goes through the private path, so the transaction guard and the commit-time
        /// cleanup of global assignments apply to every definition.
        /// </summary>
        public void RemoveAllCurveMarkerDefinitions()
        {
            var curveMarkerDefinitions = MarkerDefinitionsDependentOnEditState.MarkerDefinitionsByType(MarkerDefinitionType.CurveMarker);
            foreach (var markerDefinitionModel in curveMarkerDefinitions)
            {
                RemoveMarkerDefinitionPrivate(markerDefinitionModel.Key);
            }
        }

        public void RemoveMarkerDefinition(Guid markerKey)
        {
            RemoveMarkerDefinitionPrivate(markerKey);
        }

        /// <summary>
        /// Shared by the public removal methods and the RemoveItem callback.
        /// </summary>
        private void RemoveMarkerDefinitionPrivate(Guid markerKey)
        {
            if (!_editTransactionHandler.IsEditing && !_editTransactionHandler.IsCommitting)
            {
                throw new InvalidOperationException("Not allowed to remove marker definitions without beginning an edit transaction.");
            }
            var markerModel = MarkerDefinitionsDependentOnEditState.MarkerDefinitionByKey(markerKey);

            MarkerDefinitionsDependentOnEditState.RemoveMarkerDefinition(markerModel);

            // Outside a commit only the clone changes, so global assignments to the marker remain
            // until the removal is applied while committing.
            if (_editTransactionHandler.IsCommitting)
            {
                //Remove marker definition from the global marker asssignment model
                var curveMarkerAssignments =
                    GlobalMarkerAssignments.MarkerAssignments.Where(ma => ma.MarkerKey.Equals(markerKey)).ToList();

                foreach (var ma in curveMarkerAssignments)
                {
                    GlobalMarkerAssignments.RemoveMarkerAssignment(ma);
                }
            }

        }

        public IEnumerable<MarkerDefinitionModel> MarkerDefinitionsOfCurveMarkerType()
        {
            return MarkerDefinitionsDependentOnEditState.MarkerDefinitionsByType(MarkerDefinitionType.CurveMarker);
        }

        /// <summary>
        /// Global assignments are checked first, then each model's own assignments; the first hit
        /// ends the search with true.
        /// </summary>
        public bool HasAnyCurveThisCurveMarker(Guid curveMarkerKey)
        {
            var any = false;
            if (GlobalMarkerAssignments.HasAnyCurveThisMarker(curveMarkerKey))
            {
                return true;
            }

            //At least one marker definition is assigned to at least one curve.
            foreach (var markerModel in MarkerModelList)
            {
                if (markerModel.HasAnyCurveThisMarker(curveMarkerKey))
                {
                    any = true;
                    break;
                }
            }

            return any;
        }

        public bool IsAnyCurveMarkerAssignedToAnyCurve()
        {
            var any = false;
            // Uses the active definition set, so during an edit it checks definitions from the
            // clone, while the assignments themselves are looked up in the live models.
            foreach (var markerDefinition in MarkerDefinitionsDependentOnEditState.MarkerDefinitionsByType(MarkerDefinitionType.CurveMarker))
            {
                if (HasAnyCurveThisCurveMarker(markerDefinition.Key))
                {
                    any = true;
                    break;
                }
            }
            return any;
        }

        #endregion

        #region Marker template management

        public bool MarkerTemplateNameExists(string markerTemplateName)
        {
            return MarkerTemplatesModel.MarkerTemplateNameExists(markerTemplateName);
        }

        public void CreateNewMarkerTemplateFromCurrentMarkerDefinitions(string markerTemplateName, string markerTemplateDescription)
        {
            // During an edit the template is built from the clone, so uncommitted changes are
            // included.
            MarkerTemplatesModel.AddNewMarkerTemplateFromMarkerDefinitions(MarkerDefinitionsDependentOnEditState, markerTemplateName, markerTemplateDescription);
        }

        public void RemoveMarkerTemplate(string markerTemplateName)
        {
            MarkerTemplatesModel.RemoveMarkerTemplate(markerTemplateName);
        }

        /// <summary>
        /// Mirrors ApplyMarkersFromTemplate without adding anything. The names are made unique
        /// against the active set but are not checked against each other.
        /// </summary>
        public List<MarkerDefinitionModel> GetMarkersFromTemplate(string markerTemplateName)
        {
            var markerDefs = new List<MarkerDefinitionModel>();
            var tempDefinitions = new MarkerDefinitionsModel(MarkerTemplatesModel.CreateMarkerDefinitionsFromTemplate(markerTemplateName));
            foreach (var md in tempDefinitions.MarkerDefinitionsByType(MarkerDefinitionType.CurveMarker))
            {
                md.Name = GetUniqueMarkerDefinitionName(md.Name);
                markerDefs.Add(md);
            }
            return markerDefs;
        }

        #endregion

        #region Local Helper methods

        /// <summary>
        /// Appends "*" until no definition in the active set has the name. Example: with "Peak" and
        /// "Peak*" taken, "Peak" becomes "Peak*", then "Peak**", which is returned up through the
        /// recursion.
        /// </summary>
        private string GetUniqueMarkerDefinitionName(string markerDefinitionName)
        {
            if (MarkerDefinitionsDependentOnEditState.MarkerDefinitionByName(markerDefinitionName) != null)
            {
                markerDefinitionName += "*";
                markerDefinitionName = GetUniqueMarkerDefinitionName(markerDefinitionName);
            }
            else
            {
                return markerDefinitionName;
            }

            return markerDefinitionName;
        }

        /// <summary>
        /// The requesting model is skipped; when it is null, no model is skipped. With changes
        /// supplied, owners are asked whether those exact changes create pending updates. With null
        /// changes, owners already holding pending updates are collected and every owner is told to
        /// refresh its pending status.
        /// </summary>
        private List<IMarkerModelOwner> GetOwnersWithPendingResultUpdatesForCurrentChanges(MarkerModel requestingMarkerModel,
                                                                                           List<MarkerAssignmentModel> changedMarkerAssignments,
                                                                                           bool isRemoved)
        {
            var ownersWithPendingResultUpdates = new List<IMarkerModelOwner>();
            foreach (var markerModel in MarkerModelList)
            {
                if (requestingMarkerModel != null && markerModel.Equals(requestingMarkerModel)) continue;

                var owner = markerModel.Owner;
                if (changedMarkerAssignments == null)
                {
                    if (owner.HasPendingCurveExcludeUpdates)
                    {
                        ownersWithPendingResultUpdates.Add(owner);
                    }

                    owner.PendingCurveExcludeStatusChanged();
                }
                else if (owner.HasPendingCurveExcludeUpdatesForChangedExclusions(changedMarkerAssignments, isRemoved))
                {
                    ownersWithPendingResultUpdates.Add(owner);
                }
            }
            return ownersWithPendingResultUpdates;
        }

        /// <summary>
        /// Removal identifies each assignment by curve key and marker key, while adding passes the
        /// whole assignment object.
        /// </summary>
        private static void PerformRequestedMarkerAssigmentUpdates(MarkerModel requestingMarkerModel,
                                                                   IEnumerable<MarkerAssignmentModel> changedMarkerAssignments,
                                                                   bool isRemoved)
        {
            if (isRemoved)
            {
                foreach (var ma in changedMarkerAssignments)
                {
                    requestingMarkerModel.RemoveMarkerAssignment(ma.CurveKey, ma.MarkerKey);
                }
            }
            else
            {
                foreach (var ma in changedMarkerAssignments)
                {
                    requestingMarkerModel.AddMarkerAssignment(ma);
                }
            }
        }

        #endregion

        #region Event raising

        private void RaiseGlobalUpdatesConfirmationRequest(GlobalUpdatesConfirmationRequestEventArgs args)
        {
            RaiseEvent(GlobalUpdatesConfirmationRequest, args);
        }

        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "Method raises an event.")]
        private void RaiseEditMarkerDefinitionsRequest()
        {
            RaiseEvent(EditMarkerDefinitionsRequest, EventArgs.Empty);
        }

        private void RaiseAssignmentsDenied(AssignmentsDeniedEventArgs args)
        {
            RaiseEvent(AssignmentsDenied, args);
        }

        /// <summary>
        /// The delegate arrives as a parameter, so the null check and the call use the same
        /// snapshot. A null handler means no subscribers, and nothing is raised.
        /// </summary>
        private void RaiseEvent<T>(EventHandler<T> handler, T args)
        {
            if (handler != null)
            {
                handler(this, args);
            }
        }

        #endregion

        #region Destruction

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!disposing) return;
            if (MarkerModelList == null) return;

            // Iterates a copy because RemoveMarkerModel removes entries from the list.
            foreach (var markerModel in MarkerModelList.ToList())
            {
                RemoveMarkerModel(markerModel);
            }

            // Makes a repeated Dispose return early at the null check above.
            MarkerModelList = null;
        }

        #endregion

        #region IEditableItem

        public void BeginDefinitionsEdits()
        {
            _editTransactionHandler.BeginEditTransaction();
        }

        public void CommitDefinitionsEdits()
        {
            _editTransactionHandler.CommitEditTransaction();
        }

        public void RollbackDefinitionsEdits()
        {
            _editTransactionHandler.RollbackEditTransaction();
        }

        public bool HasEdits => _editTransactionHandler.HasEdits;

        public bool IsEditing => _editTransactionHandler.IsEditing;

        void IEditTransactionHandlerCallback.CreateCloneForEdits()
        {
            // The edit clone always starts from the live definitions, not from any earlier clone.
            _editMarkerDefinitionsModelClone = _markerDefinitions.Clone();
        }

        void IEditTransactionHandlerCallback.ClearCloneForEdits()
        {
            _editMarkerDefinitionsModelClone = null;
        }

        /// <summary>
        /// The handler compares these live items with the clone's items to work out what was added
        /// or removed.
        /// </summary>
        IEnumerable<object> IEditTransactionHandlerCallback.OriginalItems => _markerDefinitions.MarkerDefinitions;

        IEnumerable<object> IEditTransactionHandlerCallback.EditCloneItems => _editMarkerDefinitionsModelClone.MarkerDefinitions;

        bool IEditTransactionHandlerCallback.AreEqual(object originalItem, object editCloneItem)
        {
            if (!(originalItem is MarkerDefinitionModel)) throw new InvalidOperationException("An object of the correct type must be passed.");
            if (!(editCloneItem is MarkerDefinitionModel)) throw new InvalidOperationException("An object of the correct type must be passed.");

            // Identity is the Key alone, so a definition renamed in the clone still counts as the
            // same item.
            return ((MarkerDefinitionModel)originalItem).Key.Equals(((MarkerDefinitionModel)editCloneItem).Key);
        }

        void IEditTransactionHandlerCallback.RemoveItem(object itemToRemove)
        {
            var markerDefinition = itemToRemove as MarkerDefinitionModel;

            if (markerDefinition == null)
            {
                throw new InvalidOperationException("An object of the correct type must be passed.");
            }

            // Goes through the guarded removal path, which also clears global assignments for the
            // key when called while committing.
            RemoveMarkerDefinition(markerDefinition.Key);
        }

        void IEditTransactionHandlerCallback.AddItem(object itemToAdd)
        {
            var markerDefinition = itemToAdd as MarkerDefinitionModel;

            if (markerDefinition == null)
            {
                throw new InvalidOperationException("An object of the correct type must be passed.");
            }

            // Adds the clone's own object, keeping its key, unlike the public overload, which
            // creates a new definition.
            AddMarkerDefinition(markerDefinition);
        }

        #endregion
    }
}
