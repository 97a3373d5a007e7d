/*
 * Keeps a persisted list of marker assignment entities in step with a MarkerAssignmentProvider
 * index over models of those entities. Constructing from an entity builds one model per listed
 * entity and indexes it. Each add or remove goes through the provider first and changes the entity
 * list only when the provider reports a change, so duplicates never reach the list after loading.
 * Queries are answered from the index alone, and Clone produces a copy whose models and list share
 * new entities.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerAssignment
{
    public class MarkerAssignmentsModel
    {
        private readonly MarkerAssignmentProvider _markerAssignmentProvider;

        #region Constructors

        /// <summary>
        /// The entity's list must be non-null, since Init enumerates it; CreateDefaultEntity
        /// supplies an empty one.
        /// </summary>
        public MarkerAssignmentsModel(MarkerAssignmentsEntity entity)
        {
            Entity = entity;
            _markerAssignmentProvider = new MarkerAssignmentProvider();
            Init();
        }

        /// <summary>
        /// Used by Clone to take a provider that is already built, skipping Init.
        /// </summary>
        private MarkerAssignmentsModel(MarkerAssignmentsEntity entity, MarkerAssignmentProvider markerAssignmentProvider)
        {
            Entity = entity;
            _markerAssignmentProvider = markerAssignmentProvider;
        }

        #endregion
        
        #region Properties
        
        private MarkerAssignmentsEntity Entity { get; }

        public IEnumerable<MarkerAssignmentModel> MarkerAssignments => _markerAssignmentProvider.MarkerAssignments;
        
        #endregion
        
        #region Public Methods

        /// <summary>
        /// Creates an entity with an empty list, so Init and the add, remove and clear methods can
        /// use MarkerAssignmentEntities without a null check.
        /// </summary>
        public static MarkerAssignmentsEntity CreateDefaultEntity() => new MarkerAssignmentsEntity { MarkerAssignmentEntities = new List<MarkerAssignmentEntity>() };

        public void AddMarkerAssignment(MarkerAssignmentModel markerAssignment)
        {
            if (markerAssignment == null) { throw new ArgumentNullException(nameof(markerAssignment)); }

            // A pair that is already assigned makes Add return false, and the entity is then not
            // appended, so the call is silently ignored.
            if (_markerAssignmentProvider.Add(markerAssignment.CurveKey, markerAssignment.MarkerKey, markerAssignment))
            {
                Entity.MarkerAssignmentEntities.Add(markerAssignment.Entity);
            }
        }

        public void RemoveMarkerAssignment(MarkerAssignmentModel markerAssignment)
        {
            if (markerAssignment == null) { throw new ArgumentNullException(nameof(markerAssignment)); }

            if (_markerAssignmentProvider.Remove(markerAssignment))
            {
                Entity.MarkerAssignmentEntities.Remove(markerAssignment.Entity);
            }
        }

        public void RemoveMarkerAssignment(IKey curveKey, Guid markerKey)
        {
            // The entity removed from the list is the one held by the stored model that the
            // provider returns.
            var removedMarker = _markerAssignmentProvider.Remove(curveKey, markerKey);

            if (removedMarker != null)
            {
                Entity.MarkerAssignmentEntities.Remove(removedMarker.Entity);
            }
        }

        public void Clear()
        {
            // Clears both together, so the index and the list are empty at the same time.
            _markerAssignmentProvider.Clear();
            Entity.MarkerAssignmentEntities.Clear();
        }

        public IEnumerable<MarkerAssignmentModel> GetMarkerAssignmentsOfCurve(IKey curveKey)
        {
            return _markerAssignmentProvider.GetMarkerAssignmentsOfCurve(curveKey);
        }

        public bool HasCurveAnyMarker(IKey curveKey, Guid localExcludeKey, Guid globalExcludeKey)
        {
            return _markerAssignmentProvider.HasCurveAnyMarker(curveKey, localExcludeKey, globalExcludeKey);
        }

        public MarkerAssignmentModel GetMarkerAssignment(IKey curveKey, Guid markerKey)
        {
            return _markerAssignmentProvider.GetMarkerAssignment(curveKey, markerKey);
        }

        public bool HasCurveThisMarker(IKey curveKey, Guid thisMarkerKey)
        {
            return GetMarkerAssignment(curveKey, thisMarkerKey) != null;
        }

        public bool HasAnyCurveThisMarker(Guid markerKey)
        {
            return _markerAssignmentProvider.HasAnyCurveThisMarker(markerKey);
        }
        
        /// <summary>
        /// Compares the two MarkerAssignments sequences pair by pair, in the order each provider
        /// yields them, using MarkerAssignmentModel.IsEqual. Differing counts give false at once,
        /// and a null argument throws.
        /// </summary>
        public bool IsEqual(MarkerAssignmentsModel markerAssignmentsModel)
        {
            if (markerAssignmentsModel == null) { throw new ArgumentNullException(nameof(markerAssignmentsModel)); }

            var thisAssignments = MarkerAssignments.ToList();
            var thatAssignments = markerAssignmentsModel.MarkerAssignments.ToList();

            if (thisAssignments.Count != thatAssignments.Count) { return false; }

            for (var i = 0; i < thisAssignments.Count; i++)
            {
                if (!thisAssignments[i].IsEqual(thatAssignments[i])) { return false; }
            }

            return true;
        }

        public MarkerAssignmentsModel Clone()
        {
            var entity = EntityDeepClone();
            // The entity list is rebuilt from the cloned provider's models, so the clone's models
            // hold the same entities that are in its entity list.
            var provider = _markerAssignmentProvider.DeepClone();
            // The clone's list follows the provider's enumeration order, which need not match the
            // order of the original list.
            entity.MarkerAssignmentEntities = provider.MarkerAssignments.Select(m => m.Entity).ToList();

            return new MarkerAssignmentsModel(entity, provider);
        }
        
        #endregion

        #region Private Methods

        private void Init()
        {
            foreach (var markerAssignmentEntity in Entity.MarkerAssignmentEntities)
            {
                var markerAssignment = new MarkerAssignmentModel(markerAssignmentEntity);
                // The Add result is ignored, so a curve and marker pair listed twice stays twice
                // in the entity list while only the first model is indexed.
                _markerAssignmentProvider.Add(markerAssignment.CurveKey, markerAssignment.MarkerKey, markerAssignment);
            }
        }

        private MarkerAssignmentsEntity EntityDeepClone()
        {
            // Copies each entity's CurveKey and MarkerKey into a new entity, so the copy shares no
            // entity objects with the original.
            return new MarkerAssignmentsEntity
            {
                MarkerAssignmentEntities = Entity.MarkerAssignmentEntities.Select(e => new MarkerAssignmentEntity { CurveKey = e.CurveKey, MarkerKey = e.MarkerKey}).ToList()
            };
        }

        #endregion
    }
}
