/*
 * Keeps a local marker model for the solvent correction editor and uses it to tag curves whose
 * correction went out of range. The model starts from an empty assignment set but is linked to the
 * shared marker manager and curve relationships; SynchronizeMarkers pulls the global assignments
 * in. The out-of-range definition is looked up by name and created once if it is missing. The
 * class is its own marker model owner and audit logger. Pending-exclude queries report nothing and
 * logging does nothing, while DeniedAssignments refuses exclude markers on curves the supplied
 * checker rejects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Manager;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerAssignment;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerDefinitions;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;

namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models
{
    public sealed partial class SolventCorrectionMarkers: IMarkerModelOwner, ICurveExcludeAuditTrailLogger
    {
        /// <summary>
        /// The definition is found by this exact name. If it changes, existing definitions are no
        /// longer matched and a new one is created.
        /// </summary>
        private const string OutsideRangeMarkerName = "Solvent corr. out of range";
        
        private readonly MarkerModel _markerModel;
        private readonly MarkerManager _markerManager;
        /// <summary>
        /// Called for each curve key in DeniedAssignments; true means the exclusion is refused. It
        /// is not null-checked here.
        /// </summary>
        private readonly Func<IKey, bool> _denyExclusionChecker;

        public string Name => "Solvent Correction";
        
        private MarkerDefinitionModel _correctionMarker;

        /// <summary>
        /// Created on first access when no curve marker definition with this name exists, wrapped
        /// in a definitions edit so that it is committed at once.
        /// </summary>
        public MarkerDefinitionModel CorrectionMarker
        {
            get
            {
                // The search runs only while the cache is null. A match needs the curve marker
                // type and an exact, case-sensitive name.
                _correctionMarker ??= _markerModel.MarkerDefinitionList.FirstOrDefault(m =>
                    m.MarkerDefinitionType == MarkerDefinitionType.CurveMarker && m.Name.Equals(OutsideRangeMarkerName));
                if (_correctionMarker == null)
                {
                    _markerManager.BeginDefinitionsEdits();
                    _correctionMarker = _markerManager.AddMarkerDefinition(OutsideRangeMarkerName, "Some data points outside correction range");
                    _markerManager.CommitDefinitionsEdits();
                }

                return _correctionMarker;
            }
        }

        public SolventCorrectionMarkers(MarkerManager markerManager, ICurveRelationships curveRelationships,
            Func<IKey, bool> denyExclusionChecker)
        {
            // Only markerManager is checked; curveRelationships and the checker are passed on as
            // given.
            _markerManager = markerManager ?? throw new ArgumentNullException(nameof(markerManager));
            _denyExclusionChecker = denyExclusionChecker;
            
            // Starts with no assignments, so the local model is empty until SynchronizeMarkers
            // runs.
            var entity = new MarkerAssignmentsEntity{MarkerAssignmentEntities = new List<MarkerAssignmentEntity>()};
            var markerAssignments = new MarkerAssignmentsModel(entity);

            // Passing this as owner means the manager calls back into the IMarkerModelOwner
            // members below.
            _markerModel = markerManager.NewMarkerModel(this, markerAssignments, curveRelationships);
        }

        public void SynchronizeMarkers()
        {
            _markerModel.SynchronizeLocalMarkerAssignmentsWithGlobal();
        }
        
        public bool IsAnyExcluded(IEnumerable<ICurveDataModel> curves)
        {
            // Stops at the first globally excluded curve. Returns false for an empty sequence.
            return curves.Select(c => c.CurveKey).Any(_markerModel.IsCurveGloballyExcluded);
        }

        public void MarkCurveAsOutsideCorrectionRange(ICurveDataModel curve)
        {
            if (curve == null)
            {
                throw new ArgumentNullException(nameof(curve));
            }
            // Reading CorrectionMarker here may create and commit the marker definition before the
            // assignment request is added.
            _markerModel.AddMarkerAssignmentsRequest( new List<MarkerAssignmentModel>(){new (curve.CurveKey, CorrectionMarker.Key)});
        }

        /// <summary>
        /// Reports no pending exclude changes, so the owner never has to wait on this model.
        /// </summary>
        public bool HasPendingCurveExcludeUpdates => false;

        public bool HasPendingCurveExcludeUpdatesForChangedExclusions(IEnumerable<MarkerAssignmentModel> changedMarkerAssignments, bool isRemoval)
        {
            return false;
        }

        void IMarkerModelOwner.PendingCurveExcludeStatusChanged()
        {
        }

        // The editor's local marker model writes no audit trail; the evaluation logs exclusions
        // when it synchronizes the results.
        public void LogCurveExcluded(IKey curveKey)
        {
        }

        public void LogCurveIncluded(IKey curveKey)
        {
        }
        
        /// <summary>
        /// Only assignments that use the local or global exclude marker, and whose curve the
        /// checker rejects, are returned. An out-of-range marker assignment is therefore never
        /// denied.
        /// </summary>
        public IEnumerable<MarkerAssignmentModel> DeniedAssignments(IEnumerable<MarkerAssignmentModel> assignments,
            bool isRemove, bool isRequestingMarkerModel)
        {
            var excludeMarkers = new List<Guid> {_markerModel.MarkerDefinitions.GetExcludeLocalMarkerDefinition.Key , _markerModel.MarkerDefinitions.GetExcludeGlobalMarkerDefinition.Key};

            // ToList runs the checker at once, for every exclude assignment.
            return assignments.Where(ma => excludeMarkers.Contains(ma.MarkerKey))
                .Where(ma => _denyExclusionChecker(ma.CurveKey)).ToList();
        }
    }
}
