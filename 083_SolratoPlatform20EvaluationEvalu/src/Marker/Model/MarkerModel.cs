/*
 * Keeps marker assignments for curves in a global and a local set, and answers whether a curve
 * carries a marker. A marker counts if it is assigned to the curve itself or to any ancestor,
 * where ancestors come from the global relationship model and a local one merged together. Adds
 * and removes go through explicit and inherited helpers and then clear a per-curve cache of
 * resolved marker keys; relationship change events clear it as well.
 * IsCurveMarkersFromGlobalAssignment picks which set the queries read. The pending-update methods
 * compare the global set with the local one to find curves whose markers or exclusion would
 * change, and SynchronizeLocalMarkerAssignmentsWithGlobal copies the global set into the local one
 * while keeping local excludes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerAssignment;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerDefinitions;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model
{
    /// <summary>
    /// Owns two caches and subscriptions to two relationship models, so callers should dispose it
    /// to detach the RelationshipChanged handlers from the global relationship model passed in.
    /// </summary>
    public class MarkerModel : IDisposable
    {
        /// <summary>
        /// Backing field for IsCurveMarkersFromGlobalAssignment. It starts false, so queries read
        /// the local set until the flag is set.
        /// </summary>
        bool _isCurveMarkersFromGlobalAssignment;
        /// <summary>
        /// reference to the Markers assignmnets in the owners context
        /// especially used for correct redirecting of MarkerAssignmentsLocal=value 
        /// </summary>
        readonly MarkerAssignmentsModel _referenceToOwnersMarkerAssignmentsLocal;
        /// <summary>
        /// Current local set. The MarkerAssignmentsLocal setter always leaves this pointing at the
        /// owner's instance again, so it never keeps a foreign set.
        /// </summary>
        MarkerAssignmentsModel _markerAssignmentsLocal;
        /// <summary>
        /// Maps a curve key to the de-duplicated marker keys resolved from the local set, including
        /// those inherited from ancestors. Filled lazily by GetAssignedMarkerKeysOfCurve.
        /// </summary>
        readonly Dictionary<IKey, IList<Guid>> _markerCacheLocal = new Dictionary<IKey, IList<Guid>>();
        /// <summary>
        /// Same as the local cache but resolved from the global set. It is kept separate so that
        /// switching IsCurveMarkersFromGlobalAssignment never serves keys from the wrong set.
        /// </summary>
        readonly Dictionary<IKey, IList<Guid>> _markerCacheGlobal = new Dictionary<IKey, IList<Guid>>();
        /// <summary>
        /// Makes a second Dispose call a no-op.
        /// </summary>
        bool _disposed;

        /// <summary>
        /// The same local set instance is stored both as the working field and as the owner's
        /// reference, which is what lets the MarkerAssignmentsLocal setter redirect later
        /// replacements. The local relationship model always starts empty. Both relationship models
        /// are subscribed so that any change to curve parents drops the cached marker lists.
        /// </summary>
        public MarkerModel(IMarkerModelOwner owner, MarkerDefinitionsModel markerDefinitions, MarkerAssignmentsModel markerAssignmentsGlobal, MarkerAssignmentsModel markerAssignmentsLocal, ICurveRelationships curveRelationshipsGlobal)
        {
            Owner = owner;
            MarkerDefinitions = markerDefinitions;
            MarkerAssignmentsGlobal = markerAssignmentsGlobal;
            _markerAssignmentsLocal = markerAssignmentsLocal;
            _referenceToOwnersMarkerAssignmentsLocal = markerAssignmentsLocal;
            CurveRelationshipsGlobal = curveRelationshipsGlobal;
            CurveRelationshipsLocal = new CurveRelationshipsModel();
            CurveRelationshipsGlobal.RelationshipChanged += RelationshipChanged;
            CurveRelationshipsLocal.RelationshipChanged += RelationshipChanged;
        }

        /// <summary>
        /// Adds a markerAssignment, 
        /// for exclude curve markers explicitly adds markerAssignments for the daughter curves,
        /// for group markers explicitly adds markerAssignments for the parent curves.
        /// </summary>
        /// <param name="markerAssignment"></param>
        public void AddMarkerAssignment(MarkerAssignmentModel markerAssignment)
        {
            // The inherited add runs first and reads the cache, which still reflects the state
            // before this add. The cache is then cleared whether or not anything was added. The
            // audit entry is written for either exclude marker, even if the curve already had it.
            AddMarkerAssignmentInherited(markerAssignment);
            ClearMarkerCache();
            if (IsExcludeMarkerDefinition(markerAssignment.MarkerKey))
                Owner.LogCurveExcluded(markerAssignment.CurveKey);
        }

        //  use without owner to avoid multiple actions on audit log
        private void AddMarkerAssignmentInherited(MarkerAssignmentModel markerAssignment)
        {
            // HasCurveThisMarker includes ancestors, so a marker already inherited from a parent
            // or group is not assigned again to the child. For example, if group G carries marker
            // M and curve C is a child of G, adding M to C does nothing.
            if (!HasCurveThisMarker(markerAssignment.CurveKey, markerAssignment.MarkerKey))
                AddMarkerAssignmentExplicit(markerAssignment);
        }

        private void AddMarkerAssignmentExplicit(MarkerAssignmentModel markerAssignment)
        {
            // A local exclude goes only into the local set. Every other marker type is written to
            // both sets, so the two stay equal for those markers until they are compared for
            // pending updates.
            MarkerDefinitionModel marker = MarkerDefinitions.MarkerDefinitionByKey(markerAssignment.MarkerKey);
            if (marker.MarkerDefinitionType == MarkerDefinitionType.ExcludeCurveLocal)
                MarkerAssignmentsLocal.AddMarkerAssignment(markerAssignment);
            else
            {
                MarkerAssignmentsLocal.AddMarkerAssignment(markerAssignment);
                MarkerAssignmentsGlobal.AddMarkerAssignment(markerAssignment);
            }
            // A global exclude replaces a local one. If the curve counts as locally excluded,
            // including through an ancestor, the curve's own local exclude assignment is removed
            // from the local set.
            if (marker.MarkerDefinitionType == MarkerDefinitionType.ExcludeCurveGlobal)
            {
                if (IsCurveLocallyExcluded(markerAssignment.CurveKey))
                    MarkerAssignmentsLocal.RemoveMarkerAssignment(markerAssignment.CurveKey, MarkerDefinitions.GetExcludeLocalMarkerDefinition.Key);
            }
        }

        /// <summary>
        /// Removal walks up through all ancestors before the cache is cleared. The included entry
        /// is logged for either exclude marker key.
        /// </summary>
        public void RemoveMarkerAssignment(IKey curveKey, Guid markerKey)
        {
            RemoveMarkerAssignmentInherited(curveKey, markerKey);
            ClearMarkerCache();
            if (IsExcludeMarkerDefinition(markerKey))
                Owner.LogCurveIncluded(curveKey);
        }

        //  use without owner to avoid multiple actions on audit log
        private void RemoveMarkerAssignmentInherited(IKey curveKey, Guid markerKey)
        {
            // The marker is removed from the curve and then, recursively, from every parent and
            // their parents, because an ancestor still holding it would make the child inherit it
            // again. For example, with C under G under H, removing M from C removes M from C, G
            // and H.
            RemoveMarkerAssignmentExplicit(curveKey, markerKey);
            // GetCurveRelationshipGlobalAndLocal always returns a new model, so this check never
            // fails. A root curve simply has no parents, which ends the recursion.
            CurveRelationshipModel curveRelationshipModel = GetCurveRelationshipGlobalAndLocal(curveKey);
            if (curveRelationshipModel != null)
            {
                foreach (IKey parentCurveKey in curveRelationshipModel.ParentCurveKeys)
                {
                    RemoveMarkerAssignmentInherited(parentCurveKey, markerKey);
                }
            }
        }

        private void RemoveMarkerAssignmentExplicit(IKey curveKey, Guid markerKey)
        {
            // This mirrors AddMarkerAssignmentExplicit: a local exclude is removed only from the
            // local set, and every other type is removed from both sets.
            if (MarkerDefinitions.MarkerDefinitionByKey(markerKey).MarkerDefinitionType == MarkerDefinitionType.ExcludeCurveLocal)
                MarkerAssignmentsLocal.RemoveMarkerAssignment(curveKey, markerKey);
            else
            {
                MarkerAssignmentsLocal.RemoveMarkerAssignment(curveKey, markerKey);
                MarkerAssignmentsGlobal.RemoveMarkerAssignment(curveKey, markerKey);
            }
        }

        /// <summary>
        /// Only raises the event with isRemoval false. The assignments are changed by whoever
        /// handles the request, not here.
        /// </summary>
        public void AddMarkerAssignmentsRequest(List<MarkerAssignmentModel> addedMarkerAssignments)
        {
            RaiseMarkerAssigmentsUpdateRequest(new MarkerAssignmentsUpdateRequestEventArgs(addedMarkerAssignments, false));
        }

        /// <summary>
        /// Same event as AddMarkerAssignmentsRequest, but with isRemoval true so handlers can tell
        /// the two apart.
        /// </summary>
        public void RemoveMarkerAssignmentsRequest(List<MarkerAssignmentModel> removedMarkerAssignments)
        {
            RaiseMarkerAssigmentsUpdateRequest(new MarkerAssignmentsUpdateRequestEventArgs(removedMarkerAssignments, true));
        }

        /// <summary>
        /// Wraps the single key in a list so it shares the cached inherited lookup.
        /// </summary>
        public bool HasCurveThisMarker(IKey curveKey, Guid thisMarkerKey)
        {
            return HasCurveAnyMarkerInherited(curveKey, new List<Guid> { thisMarkerKey });
        }

        public bool HasCurveAnyMarker(IKey curveKey, List<Guid> markerKeys)
        {
            return HasCurveAnyMarkerInherited(curveKey, markerKeys);
        }

        /// <summary>
        /// Intersects the cached, inherited keys of the curve with the requested ones. An empty
        /// request list always yields false.
        /// </summary>
        private bool HasCurveAnyMarkerInherited(IKey curveKey, List<Guid> markers)
        {
            return GetAssignedMarkerKeysOfCurve(curveKey).Intersect(markers).Any();
        }

        /// <summary>
        /// gets markerKeys, applies autoExclude, if not local exclude, autoInclude if only local exclude
        /// </summary>
        /// <param name="curveKey"></param>
        /// <returns></returns>
        public bool HasCurveAnyMarker(IKey curveKey)
        {
            // Unlike the overloads that take marker keys, this path bypasses the cache and walks
            // the parents itself on every call.
            return HasCurveAnyMarkerInherited(curveKey, IsCurveMarkersFromGlobalAssignment);
        }

        /// <summary>
        /// Hands both exclude keys to the selected set's own HasCurveAnyMarker for the curve. If
        /// that returns false, the same test is repeated for each merged parent, recursively, so
        /// the result is true as soon as any ancestor passes.
        /// </summary>
        private bool HasCurveAnyMarkerInherited(IKey curveKey, bool isFromGlobalAssignments)
        {
            Guid excludeLocalKey = MarkerDefinitions.GetExcludeLocalMarkerDefinition.Key;
            Guid excludeGlobalKey = MarkerDefinitions.GetExcludeGlobalMarkerDefinition.Key;
            MarkerAssignmentsModel markerAssignmentsModel = isFromGlobalAssignments ? MarkerAssignmentsGlobal : MarkerAssignmentsLocal;
            if (markerAssignmentsModel.HasCurveAnyMarker(curveKey, excludeLocalKey, excludeGlobalKey))
                return true;
            CurveRelationshipModel curveRelationshipModel = GetCurveRelationshipGlobalAndLocal(curveKey);
            // A curve without parents gives an empty collection, so Any returns false and the
            // recursion stops there.
            return curveRelationshipModel.ParentCurveKeys.Any(k => HasCurveAnyMarkerInherited(k, isFromGlobalAssignments));
        }

        public bool HasAnyCurveThisMarker(Guid thisMarkerKey)
        {
            // Looks only at direct assignments in the selected set. Inheritance through parents
            // plays no part, so a marker held by a group alone still counts.
            MarkerAssignmentsModel markerAssignmentsModel = IsCurveMarkersFromGlobalAssignment ? MarkerAssignmentsGlobal : MarkerAssignmentsLocal;
            return markerAssignmentsModel.HasAnyCurveThisMarker(thisMarkerKey);
        }

        public IList<Guid> GetAssignedMarkerKeysOfCurve(IKey curveKey)
        {
            // In local mode the cached local result is returned as it is. In global mode the
            // global keys are extended with the local exclude key when the local resolution holds
            // it. For example, global {M1, ExG} and local {M1, ExL} give {M1, ExG, ExL}.
            if (!IsCurveMarkersFromGlobalAssignment)
                return GetAssignedMarkerKeysOfCurve(curveKey, false);
            // add local exclude credentials to globals to get all markers
            IList<Guid> assignedMarkerKeysGlobal = GetAssignedMarkerKeysOfCurve(curveKey, true);
            // Because the cached lists are de-duplicated, this yields the local exclude key at
            // most once.
            IEnumerable<Guid> localExcludeCredential = GetAssignedMarkerKeysOfCurve(curveKey, false).Where(markerKey => markerKey == MarkerDefinitions.GetExcludeLocalMarkerDefinition.Key);
            // Copies the cached list so that appending the local exclude key never alters the
            // cache entry.
            List<Guid> assignedMarkerKeys = assignedMarkerKeysGlobal.ToList();
            assignedMarkerKeys.AddRange(localExcludeCredential);
            return assignedMarkerKeys;
        }

        /// <summary>
        /// gets the unique markerKeys from inherited assignments considering relationship inheritance
        /// </summary>
        /// <param name="curveKey"></param>
        /// <param name="isFromGlobalAssignments"></param>
        /// <returns></returns>
        private IList<Guid> GetAssignedMarkerKeysOfCurve(IKey curveKey, bool isFromGlobalAssignments)
        {
            IList<Guid> assignedMarkers;
            // On a miss the keys are computed once and stored under the selected cache. Entries
            // stay until ClearMarkerCache runs or, for the global cache, until the mode flag is
            // set.
            if (!MarkerCacheTryGetValue(curveKey, out assignedMarkers, isFromGlobalAssignments))
            {
                assignedMarkers = GetUniqueAssignedMarkerKeysOfCurve(curveKey, isFromGlobalAssignments);
                SetMarkerCacheValue(curveKey, assignedMarkers, isFromGlobalAssignments);
            }
            return assignedMarkers;
        }

        /// <summary>
        /// Returns true if queriedParentKey is an ancestor of curveKey at any depth. For example,
        /// with C under G under H, IsParentCurve(C, H) is true. Results are not cached.
        /// </summary>
        private bool IsParentCurve(IKey curveKey, IKey queriedParentKey)
        {
            return IsParentCurveInherited(curveKey, queriedParentKey);
        }

        private bool IsParentCurveInherited(IKey curveKey, IKey queriedParentKey)
        {
            // Uses the merged global and local parents, so a parent known only to the local model
            // also counts.
            ReadOnlyCollection<IKey> parentCurves = GetCurveRelationshipGlobalAndLocal(curveKey).ParentCurveKeys;
            if (parentCurves.Contains(queriedParentKey))
                return true;
            return parentCurves.Any(p => IsParentCurveInherited(p, queriedParentKey));
        }

        /// <summary>
        /// considers inheritance among curves by different relationship models
        /// </summary>
        /// <param name="curveKey"></param>
        /// <param name="isFromGlobalAssignments"></param>
        /// <returns></returns>
        private ReadOnlyCollection<Guid> GetUniqueAssignedMarkerKeysOfCurve(IKey curveKey, bool isFromGlobalAssignments)
        {
            // Keeps the first occurrence of each marker key. The order is the curve's own
            // assignments first, then the parents' assignments depth-first. The list is returned
            // read-only, so cache entries cannot be altered by callers.
            List<Guid> uniqueAssignedMarkers = new List<Guid>();
            // do not getcache here to avoid double retrieve at external request writing both dictionaries
            List<MarkerAssignmentModel> markerAssignments = GetMarkerAssignmentsOfCurveIncludingInherited(curveKey, isFromGlobalAssignments);
            foreach (MarkerAssignmentModel markerAssignment in markerAssignments)
            {
                if (uniqueAssignedMarkers.Contains(markerAssignment.MarkerKey))
                    continue;
                uniqueAssignedMarkers.Add(markerAssignment.MarkerKey);
            }
            return uniqueAssignedMarkers.AsReadOnly();
        }

        /// <param name="curveKey"></param>
        /// <param name="isFromGlobalAssignments"></param>
        /// <returns></returns>
        /// On the Curve Level
        ///     Exclude Markers only exist on curve level, but are treated as local relations.
        ///     Global Exclude Markers are removed from local markers, if there is no local Exclude Marker.
        /// Current of Exclude Markers on the Markerlevels of:
        /// - Curves:
        ///     The Global Excludemarker can only exist on global curve level,
        ///     parent relationships are included by get markerAssignments inherited
        ///     and can only differs in their lack of autoInclude because of the
        ///     missing local exlude Marker.
        /// - CurveGroups
        ///     The source parent relationships are inherited by get GetCurveRelationshipGlobalAndLocal(curveKey) at
        ///     the time of Exclude Marker assignment. 
        ///     If an empty curve group subsequently has a parent added, the inherited exclude Markers assigment is done
        ///     at this point analogously.
        private List<MarkerAssignmentModel> GetMarkerAssignmentsOfCurveIncludingInherited(IKey curveKey, bool isFromGlobalAssignments)
        {
            // The result may hold the same marker several times, for example when it sits on both
            // the curve and a parent, or when an ancestor is reached by two paths.
            // GetUniqueAssignedMarkerKeysOfCurve removes the repeats.
            List<MarkerAssignmentModel> markerAssignmentModels = new List<MarkerAssignmentModel>();
            // Only the selected set is read, so global and local assignments are never mixed
            // within one resolution.
            IEnumerable<MarkerAssignmentModel> markerAssignmentsOfCurve = isFromGlobalAssignments ? MarkerAssignmentsGlobal.GetMarkerAssignmentsOfCurve(curveKey) : MarkerAssignmentsLocal.GetMarkerAssignmentsOfCurve(curveKey);
            markerAssignmentModels.AddRange(markerAssignmentsOfCurve);
            CurveRelationshipModel curveRelationshipModel = GetCurveRelationshipGlobalAndLocal(curveKey);
            if (curveRelationshipModel != null)
            {
                foreach (IKey parentCurveKey in curveRelationshipModel.ParentCurveKeys)
                {
                    // Recursion climbs through every ancestor, which makes group and parent
                    // markers apply to all their descendants.
                    List<MarkerAssignmentModel> markerAssignmentsOfParentCurveIncludingInherited = GetMarkerAssignmentsOfCurveIncludingInherited(parentCurveKey, isFromGlobalAssignments);
                    markerAssignmentModels.AddRange(markerAssignmentsOfParentCurveIncludingInherited);
                }
            }
            return markerAssignmentModels;
        }

        /// <summary>
        /// gets the CurveRelationshpModel for the curveKey 
        /// with a sum of source parents comprising the Global and the Local Relationships
        /// </summary>
        /// <param name="curveKey"></param>
        /// <returns></returns>
        private CurveRelationshipModel GetCurveRelationshipGlobalAndLocal(IKey curveKey)
        {
            // A fresh model is built on each call and is never null, even for a curve unknown to
            // both relationship models. Global parents are added first, then local ones.
            CurveRelationshipModel curveRelationshipModel = new CurveRelationshipModel(curveKey);
            CurveRelationshipModel curveRelationshipModelGlobal = CurveRelationshipsGlobal.GetCurveParents(curveKey);
            if (curveRelationshipModelGlobal != null)
            {
                foreach (IKey parentKeys in curveRelationshipModelGlobal.ParentCurveKeys)
                {
                    curveRelationshipModel.AddParentCurve(parentKeys);
                }
            }
            CurveRelationshipModel curveRelationshipModelLocal = CurveRelationshipsLocal.GetCurveParents(curveKey);
            if (curveRelationshipModelLocal != null)
            {
                foreach (IKey parentKeys in curveRelationshipModelLocal.ParentCurveKeys)
                {
                    curveRelationshipModel.AddParentCurve(parentKeys);
                }
            }
            return curveRelationshipModel;
        }

        /// <summary>
        /// Collects the input keys plus every curve reachable through parent or child links in
        /// either relationship model, round by round. Each round adds only keys not yet collected,
        /// and the loop ends when a round finds nothing new. For example, input {C}, where C has
        /// parent G and G has another child D, gives {C, G, D}.
        /// </summary>
        public IEnumerable<IKey> GetAllCurveRelations(IEnumerable<IKey> curveKeys)
        {
            List<IKey> collected = new List<IKey>();
            List<IKey> newKeys = curveKeys.ToList();

            while (newKeys.Any())
            {
                collected.AddRange(newKeys);
                newKeys = CurveRelations(newKeys, collected).ToList();
            }

            return collected;
        }

        private IEnumerable<IKey> CurveRelations(List<IKey> newKeys, List<IKey> collected)
        {
            // Gathers children and parents of the whole frontier from both models. Except drops
            // keys already collected, which also keeps the loop from revisiting curves in a cycle
            // of relations.
            return CurveRelationshipsLocal.GetCurveChildrenKeys(newKeys)
                .Concat(CurveRelationshipsGlobal.GetCurveChildrenKeys(newKeys))
                .Concat(CurveRelationshipsGlobal.GetCurveParentKeys(newKeys))
                .Concat(CurveRelationshipsLocal.GetCurveParentKeys(newKeys))
                .Except(collected)
                .Distinct();
        }
        
        
        /// <summary>
        ///  used by exclusion repository to generate exclusion report info
        /// </summary>
        /// <param name="curveKeys"></param>
        /// <returns></returns>
        public IEnumerable<IKey> GetCurveChildRelations(IEnumerable<IKey> curveKeys)
        {
            // Same round-by-round walk as GetAllCurveRelations, but only downward through
            // children, so it returns the input keys plus all their descendants.
            List<IKey> collected = new List<IKey>();
            List<IKey> newKeys = curveKeys.ToList();
            while (newKeys.Any())
            {
                collected.AddRange(newKeys);
                newKeys = CurveChildRelations(newKeys, collected).ToList();
            }
            return collected;
        }

        private IEnumerable<IKey> CurveChildRelations(List<IKey> newKeys, List<IKey> collected)
        {
            // Children from the local and the global model, without keys already collected.
            return CurveRelationshipsLocal.GetCurveChildrenKeys(newKeys)
                .Concat(CurveRelationshipsGlobal.GetCurveChildrenKeys(newKeys))
                .Except(collected)
                .Distinct();
        }

        /// <summary>
        /// A curve is excluded, if it has any exclude marker asigned
        /// or is assigned to an excluded group or parent curve.
        /// Since globally excluded curves have only global exclude markers, its parent only need to be checked for global excludeMarkers.
        /// Local marker definitions can not be used, since they will not be transfered to the parent of the parent. 
        /// </summary>
        /// <param name="curveKey"></param>
        /// <returns></returns>
        public bool IsCurveExcluded(IKey curveKey)
        {
            // Either exclude definition missing makes every curve count as not excluded. The check
            // runs before their keys are read.
            if (MarkerDefinitions.GetExcludeGlobalMarkerDefinition == null || MarkerDefinitions.GetExcludeLocalMarkerDefinition == null)
                return false;
            // The resolution includes ancestors, so a curve under an excluded group or parent is
            // excluded as well.
            return HasCurveAnyMarker(curveKey, new List<Guid>
            {
                MarkerDefinitions.GetExcludeGlobalMarkerDefinition.Key,
                MarkerDefinitions.GetExcludeLocalMarkerDefinition.Key
            });
        }

        /// <summary>
        /// Checks, if the curve is excluded by a Exclude_Curves_Global marker.
        /// </summary>
        /// <param name="curveKey"></param>
        /// <returns></returns>
        public bool IsCurveGloballyExcluded(IKey curveKey)
        {
            // Requires the global exclude definition to exist, since its key is read without the
            // null check that IsCurveExcluded makes.
            return HasCurveThisMarker(curveKey, MarkerDefinitions.GetExcludeGlobalMarkerDefinition.Key);
        }

        /// <summary>
        /// Checks, if the curve is excluded by a Exclude_Curves_Local marker.
        /// </summary>
        /// <param name="curveKey"></param>
        /// <returns></returns>
        public bool IsCurveLocallyExcluded(IKey curveKey)
        {
            // Requires the local exclude definition to exist, for the same reason as
            // IsCurveGloballyExcluded.
            return HasCurveThisMarker(curveKey, MarkerDefinitions.GetExcludeLocalMarkerDefinition.Key);
        }


        public bool IsExcludeMarkerDefinition(Guid markerKey)
        {
            // True when the key matches either exclude definition. AddMarkerAssignment and
            // RemoveMarkerAssignment use this to decide whether to write audit entries.
            return IsGlobalExcludeMarkerDefinition(markerKey) || IsLocalExcludeMarkerDefinition(markerKey);
        }

        public bool IsGlobalExcludeMarkerDefinition(Guid markerKey)
        {
            return markerKey.Equals(MarkerDefinitions.GetExcludeGlobalMarkerDefinition.Key);
        }

        public bool IsLocalExcludeMarkerDefinition(Guid markerKey)
        {
            return markerKey.Equals(MarkerDefinitions.GetExcludeLocalMarkerDefinition.Key);
        }

        public string GetMarkerDefinitionName(Guid markerKey)
        {
            return MarkerDefinitions.MarkerDefinitionByKeyWithHandlingOfMissingMarkerDefintion(markerKey).Name;
        }

        public ReadOnlyCollection<MarkerDefinitionModel> MarkerDefinitionList
        {
            // Returns a copy, so later changes to the definitions do not show up in a list already
            // handed out.
            get { return MarkerDefinitions.MarkerDefinitions.ToList().AsReadOnly(); }
        }

        public IMarkerModelOwner Owner { get; }

        public MarkerDefinitionsModel MarkerDefinitions { get; }

        // private for better exchangeablility of internal logic used
        private MarkerAssignmentsModel MarkerAssignmentsGlobal { get; }

        /// <summary>
        /// Exposes the local set, which by the setter's rule is always the instance the owner
        /// passed in. Changes made directly on it do not clear this class's cache.
        /// </summary>
        public MarkerAssignmentsModel MarkerAssignments
        {
            get
            {
                return MarkerAssignmentsLocal;
            }
        }

        public bool GlobalMarkerAssignmentApplied { get; set; }

        /// <summary>
        /// The setter is private, so replacements only happen inside this class, as in
        /// SynchronizeLocalMarkerAssignmentsWithGlobal.
        /// </summary>
        private MarkerAssignmentsModel MarkerAssignmentsLocal
        {
            get
            {
                return _markerAssignmentsLocal;
            }
            set
            {
                // The field always holds the owner's instance, so this guard also keeps the
                // owner's set from being cleared when it is passed in again as its own source.
                if (!ReferenceEquals(_markerAssignmentsLocal, value))
                {
                    // The field is set to the new set first, so the loop below reads the new
                    // content after the owner's set has been cleared.
                    _markerAssignmentsLocal = value;
                    // redirect all changes to the owners /people using this marker class references
                    _referenceToOwnersMarkerAssignmentsLocal.Clear();
                    foreach (MarkerAssignmentModel markerAssignment in _markerAssignmentsLocal.MarkerAssignments)
                    {
                        _referenceToOwnersMarkerAssignmentsLocal.AddMarkerAssignment(markerAssignment);
                    }
                    // Points back at the owner's instance, which now holds a copy of the new set's
                    // assignments. The object passed in is not kept.
                    _markerAssignmentsLocal = _referenceToOwnersMarkerAssignmentsLocal;
                }
            }
        }

        /// <summary>
        /// If true, all Markers are taken from the Global Assignments. On Service CurveMarkers are assigned only
        /// globally. On Action CurveMarkers are switched between Global and Local Assignments. Besides that the
        /// CurveRelationships are copied from global to local and are then changed locally.
        /// </summary>
        public bool IsCurveMarkersFromGlobalAssignment
        {
            get
            {
                return _isCurveMarkersFromGlobalAssignment;
            }
            set
            {
                // Only the global cache is cleared. The local cache stays valid because the local
                // assignments did not change, and GetAssignedMarkerKeysOfCurve switches its source
                // according to the flag.
                _isCurveMarkersFromGlobalAssignment = value;
                _markerCacheGlobal.Clear();
            }
        }

        private ICurveRelationships CurveRelationshipsGlobal { get; }

        private ICurveRelationships CurveRelationshipsLocal { get; }

        /// <summary>
        /// Exposes the local relationship model. Changes made through it raise RelationshipChanged,
        /// which clears the marker caches.
        /// </summary>
        public ICurveRelationships CurveRelationships
        {
            get { return CurveRelationshipsLocal; }
        }

        /// <summary>
        /// Curve keys of the global exclude assignments that the local set does not have yet, that
        /// is, curves that would become excluded on synchronization.
        /// </summary>
        internal List<IKey> GetAddedExcludeCurveKeys()
        {
            return GetAddedExcludeAssignments().Select(ma => ma.CurveKey).ToList();
        }

        private List<MarkerAssignmentModel> GetAddedExcludeAssignments()
        {
            List<MarkerAssignmentModel> addedExcludeAssignments = new List<MarkerAssignmentModel>();
            MarkerDefinitionModel excludeGlobalMarker = MarkerDefinitions.GetExcludeGlobalMarkerDefinition;
            // Compares using the sets' own HasCurveThisMarker on each assignment's curve, not this
            // class's inherited lookup.
            foreach (MarkerAssignmentModel markerAssignment in MarkerAssignmentsGlobal.MarkerAssignments.Where(ma => ma.MarkerKey.Equals(excludeGlobalMarker.Key)))
            {
                if (MarkerAssignmentsLocal.HasCurveThisMarker(markerAssignment.CurveKey, excludeGlobalMarker.Key))
                    continue;
                addedExcludeAssignments.Add(markerAssignment);
            }
            return addedExcludeAssignments;
        }

        /// <summary>
        /// Curve keys of the global exclude assignments that exist in the local set but no longer
        /// in the global one, that is, curves that would be included again.
        /// </summary>
        internal List<IKey> GetRemovedExcludeCurveKeys()
        {
            return GetRemovedExcludeAssignments().Select(ma => ma.CurveKey).ToList();
        }

        private List<MarkerAssignmentModel> GetRemovedExcludeAssignments()
        {
            List<MarkerAssignmentModel> removedMarkerAssignments = new List<MarkerAssignmentModel>();
            MarkerDefinitionModel excludeGlobalMarker = MarkerDefinitions.GetExcludeGlobalMarkerDefinition;
            foreach (MarkerAssignmentModel markerAssignment in MarkerAssignmentsLocal.MarkerAssignments.Where(ma => ma.MarkerKey.Equals(excludeGlobalMarker.Key)))
            {
                if (MarkerAssignmentsGlobal.HasCurveThisMarker(markerAssignment.CurveKey, excludeGlobalMarker.Key))
                    continue;
                removedMarkerAssignments.Add(markerAssignment);
            }
            return removedMarkerAssignments;
        }

        /// <summary>
        /// Joins added and removed differences. A curve can appear more than once, once for each
        /// differing assignment.
        /// </summary>
        internal List<IKey> GetCurveKeysOfAnyPendingUpdate()
        {
            List<IKey> curveKeys = GetCurveKeysOfAnyAddedMarker();
            curveKeys.AddRange(GetCurveKeysOfAnyRemovedMarker());
            return curveKeys;
        }

        /// <summary>
        /// Every assignment in the global set, excludes included, whose curve and marker pair the
        /// local set lacks.
        /// </summary>
        private List<IKey> GetCurveKeysOfAnyAddedMarker()
        {
            List<IKey> curveKeys = new List<IKey>();
            foreach (MarkerAssignmentModel markerAssignment in MarkerAssignmentsGlobal.MarkerAssignments)
            {
                if (MarkerAssignmentsLocal.HasCurveThisMarker(markerAssignment.CurveKey, markerAssignment.MarkerKey))
                    continue;
                curveKeys.Add(markerAssignment.CurveKey);
            }
            return curveKeys;
        }

        /// <summary>
        /// Like GetCurveKeysOfAnyAddedMarker, but it returns the assignments and leaves out both
        /// exclude markers.
        /// </summary>
        private List<MarkerAssignmentModel> GetAddedCurveMarkerAssignments()
        {
            List<MarkerAssignmentModel> addedCurveMarkerAssignments = new List<MarkerAssignmentModel>();
            foreach (MarkerAssignmentModel markerAssignment in GetCurveMarkerAssignments(MarkerAssignmentsGlobal))
            {
                if (MarkerAssignmentsLocal.HasCurveThisMarker(markerAssignment.CurveKey, markerAssignment.MarkerKey))
                    continue;
                addedCurveMarkerAssignments.Add(markerAssignment);
            }
            return addedCurveMarkerAssignments;
        }

        /// <summary>
        /// The reverse of GetCurveKeysOfAnyAddedMarker: local assignments that the global set no
        /// longer holds.
        /// </summary>
        private IEnumerable<IKey> GetCurveKeysOfAnyRemovedMarker()
        {
            List<IKey> curveKeys = new List<IKey>();
            foreach (MarkerAssignmentModel markerAssignment in MarkerAssignmentsLocal.MarkerAssignments)
            {
                if (MarkerAssignmentsGlobal.HasCurveThisMarker(markerAssignment.CurveKey, markerAssignment.MarkerKey))
                    continue;
                curveKeys.Add(markerAssignment.CurveKey);
            }
            return curveKeys;
        }
        
        /// <summary>
        /// Local non-exclude assignments that the global set no longer holds, that is, markers that
        /// would disappear on synchronization.
        /// </summary>
        private List<MarkerAssignmentModel> GetRemovedCurveMarkerAssignments()
        {
            List<MarkerAssignmentModel> addedCurveMarkerAssignments = new List<MarkerAssignmentModel>();
            foreach (MarkerAssignmentModel markerAssignment in GetCurveMarkerAssignments(MarkerAssignmentsLocal))
            {
                if (MarkerAssignmentsGlobal.HasCurveThisMarker(markerAssignment.CurveKey, markerAssignment.MarkerKey))
                    continue;
                addedCurveMarkerAssignments.Add(markerAssignment);
            }
            return addedCurveMarkerAssignments;
        }

        /// <summary>
        /// The enum check runs when the method is called, not when the result is enumerated. It
        /// throws if MarkerDefinitionType gains a value other than the four listed. The filter that
        /// drops both exclude keys is evaluated lazily.
        /// </summary>
        private IEnumerable<MarkerAssignmentModel> GetCurveMarkerAssignments(MarkerAssignmentsModel markerAssignmentsModel)
        {
            Guid excludeGlobalKey = MarkerDefinitions.GetExcludeGlobalMarkerDefinition.Key;
            Guid excludeLocalKey = MarkerDefinitions.GetExcludeLocalMarkerDefinition.Key;
            foreach (MarkerDefinitionType markerDefinitionType in Enum.GetValues(typeof(MarkerDefinitionType)).Cast<MarkerDefinitionType>())
            {
                switch (markerDefinitionType)
                {
                    case MarkerDefinitionType.CurveMarker:
                    case MarkerDefinitionType.CurveGroupMarker:
                    case MarkerDefinitionType.ExcludeCurveGlobal:
                    case MarkerDefinitionType.ExcludeCurveLocal:
                        break;
                    default:
                        throw new InvalidOperationException("Invalid marker type.");
                }
            }
            return markerAssignmentsModel.MarkerAssignments.Where(ma => !ma.MarkerKey.Equals(excludeGlobalKey) && !ma.MarkerKey.Equals(excludeLocalKey));
        }



        /// <summary>
        /// Narrows the changed assignments to the exclude assignments that matter, then runs the
        /// exclude variant of the pending-key computation. The result is true if at least one
        /// candidate curve would change its excluded state.
        /// </summary>
        public bool HasPendingCurveExcludeUpdatesForChangedExclusions(IEnumerable<MarkerAssignmentModel> changedMarkerAssignments, bool isRemoval, IEnumerable<IKey> pendingResultUpdateCandidateCurveKeys)
        {
            List<MarkerAssignmentModel> pendingExcludeMarkerAssignments = isRemoval ? GetMarkerAssignmentsAffectedOfRequestedRemoveExcludes(changedMarkerAssignments.ToList()) : GetMarkerAssignmentsAffectedOfRequestedExcludes(changedMarkerAssignments.ToList());
            return GetPendingExcludeResultUpdateCurveKeys(pendingExcludeMarkerAssignments, isRemoval, pendingResultUpdateCandidateCurveKeys).Count > 0;
        }

        internal List<IKey> GetCurveKeysAffectedOfRequestedExcludes(List<MarkerAssignmentModel> markerAssignmentsToBeAdded)
        {
            return GetMarkerAssignmentsAffectedOfRequestedExcludes(markerAssignmentsToBeAdded).Select(a => a.CurveKey).ToList();
        }

        /// <summary>
        /// Keeps only requested global excludes whose curve does not already have one in the local
        /// set. Requests for any other marker are dropped, and a null list throws.
        /// </summary>
        private List<MarkerAssignmentModel> GetMarkerAssignmentsAffectedOfRequestedExcludes(List<MarkerAssignmentModel> markerAssignmentsToBeAdded)
        {
            if (markerAssignmentsToBeAdded == null)
                throw new ArgumentNullException("markerAssignmentsToBeAdded");
            
            List<MarkerAssignmentModel> pendingMarkerAssignmentsToBeAdded = new List<MarkerAssignmentModel>();
            MarkerDefinitionModel excludeGlobalMarker = MarkerDefinitions.GetExcludeGlobalMarkerDefinition;
            foreach (MarkerAssignmentModel markerAssignmentToBeAdded in markerAssignmentsToBeAdded)
            {
                if (markerAssignmentToBeAdded.MarkerKey.Equals(excludeGlobalMarker.Key) && !MarkerAssignmentsLocal.HasCurveThisMarker(markerAssignmentToBeAdded.CurveKey, excludeGlobalMarker.Key))
                {
                    pendingMarkerAssignmentsToBeAdded.Add(markerAssignmentToBeAdded);
                }
            }
            return pendingMarkerAssignmentsToBeAdded;
        }

        internal List<IKey> GetCurveKeysAffectedOfRequestedRemoveExcludes(List<MarkerAssignmentModel> markerAssignmentsToBeRemoved)
        {
            return GetMarkerAssignmentsAffectedOfRequestedRemoveExcludes(markerAssignmentsToBeRemoved).Select(a => a.CurveKey).ToList();
        }

        /// <summary>
        /// For each requested global exclude removal, the curve and its direct merged parents are
        /// checked, one level only. The local set's existing global exclude assignments on them are
        /// collected. For example, removing ExG from C, where parent G holds ExG locally, also
        /// yields G's assignment. Two requests sharing a parent add its assignment twice.
        /// </summary>
        private List<MarkerAssignmentModel> GetMarkerAssignmentsAffectedOfRequestedRemoveExcludes(List<MarkerAssignmentModel> markerAssignmentsToBeRemoved)
        {
            if (markerAssignmentsToBeRemoved == null)
                throw new ArgumentNullException("markerAssignmentsToBeRemoved");
            List<MarkerAssignmentModel> pendingMarkerAssignmentsToBeRemoved = new List<MarkerAssignmentModel>();
            MarkerDefinitionModel excludeGlobalMarker = MarkerDefinitions.GetExcludeGlobalMarkerDefinition;
            foreach (MarkerAssignmentModel markerAssignmentToBeRemoved in markerAssignmentsToBeRemoved)
            {
                if (markerAssignmentToBeRemoved.MarkerKey.Equals(excludeGlobalMarker.Key))
                {
                    List<IKey> curveKeys = new List<IKey>{ markerAssignmentToBeRemoved.CurveKey};
                    curveKeys.AddRange(GetCurveRelationshipGlobalAndLocal(markerAssignmentToBeRemoved.CurveKey).ParentCurveKeys);
                    foreach (IKey curveKey in curveKeys)
                    {
                        if (MarkerAssignmentsLocal.HasCurveThisMarker(curveKey, excludeGlobalMarker.Key))
                            pendingMarkerAssignmentsToBeRemoved.Add(MarkerAssignmentsLocal.GetMarkerAssignment(curveKey, 
                                excludeGlobalMarker.Key));
                    }
                }
            }
            return pendingMarkerAssignmentsToBeRemoved;
        }

        /// <summary>
        /// Candidate curves that would become excluded or included again once the global excludes
        /// are applied to the local set, each listed once.
        /// </summary>
        public List<IKey> GetPendingExcludeResultUpdateCurveKeys(IEnumerable<IKey> pendingResultUpdateCandidateCurveKeys)
        {
            List<IKey> pendingResultUpdateCandidateCurveKeysList = pendingResultUpdateCandidateCurveKeys.ToList();
            List<IKey> pendingExcludeCurveKeys = PendingExcludeCurveKeys(pendingResultUpdateCandidateCurveKeysList);
            List<IKey> pendingIncludeCurveKeys = PendingIncludeCurveKeys(pendingResultUpdateCandidateCurveKeysList);
            pendingExcludeCurveKeys.AddRange(pendingIncludeCurveKeys);
            return pendingExcludeCurveKeys.Distinct().ToList();
        }

        private List<IKey> PendingIncludeCurveKeys(List<IKey> resultUpdateCandidateCurveKeys)
        {
            return GetPendingExcludeResultUpdateCurveKeys(GetRemovedExcludeAssignments(), true, resultUpdateCandidateCurveKeys).Distinct().ToList();
        }

        private List<IKey> PendingExcludeCurveKeys(List<IKey> resultUpdateCandidateCurveKeys)
        {
            return GetPendingExcludeResultUpdateCurveKeys(GetAddedExcludeAssignments(), false, resultUpdateCandidateCurveKeys).Distinct().ToList();
        }

        /// <summary>
        /// Fixes isExclude to true, so candidates are tested for exclusion as a whole rather than
        /// for one marker key.
        /// </summary>
        internal List<IKey> GetPendingExcludeResultUpdateCurveKeys(List<MarkerAssignmentModel> pendingMarkerAssignments, bool isRemoval, IEnumerable<IKey> pendingResultUpdateCandidateCurveKeys)
        {
            return GetPendingMarkerResultUpdateCurveKeys(true, pendingMarkerAssignments, isRemoval, pendingResultUpdateCandidateCurveKeys);
        }

        /// <summary>
        /// Same as GetPendingExcludeResultUpdateCurveKeys, but for non-exclude markers: candidates
        /// that would gain or lose a marker.
        /// </summary>
        public List<IKey> GetPendingMarkerResultUpdateCurveKeys(IEnumerable<IKey> pendingResultUpdateCandidateCurveKeys)
        {
            List<IKey> pendingResultUpdateCandidateCurveKeysList = pendingResultUpdateCandidateCurveKeys.ToList();
            List<IKey> pendingAddCurveKeys = GetPendingMarkerResultUpdateCurveKeys(false, GetAddedCurveMarkerAssignments(), pendingResultUpdateCandidateCurveKeysList);
            List<IKey> pendingRemoveCurveKeys = GetPendingMarkerResultUpdateCurveKeys(true, GetRemovedCurveMarkerAssignments(), pendingResultUpdateCandidateCurveKeysList);
            pendingAddCurveKeys.AddRange(pendingRemoveCurveKeys);
            return pendingAddCurveKeys.Distinct().ToList();
        }

        /// <summary>
        /// Note the argument order: this overload takes isRemoval first, while the private overload
        /// takes isExclude first and isRemoval third. Here isExclude is fixed to false.
        /// </summary>
        internal List<IKey> GetPendingMarkerResultUpdateCurveKeys(bool isRemoval, List<MarkerAssignmentModel> pendingMarkerAssignments, IEnumerable<IKey> pendingResultUpdateCandidateCurveKeys)
        {
            return GetPendingMarkerResultUpdateCurveKeys(false, pendingMarkerAssignments, isRemoval, pendingResultUpdateCandidateCurveKeys);
        }

        private List<IKey> GetPendingMarkerResultUpdateCurveKeys(bool isExclude, List<MarkerAssignmentModel> pendingMarkerAssignments, bool isRemoval, IEnumerable<IKey> pendingResultUpdateCandidateCurveKeys)
        {
            List<IKey> pendingCurveKeys = new List<IKey>();
            // The candidates are materialized once, because they are enumerated again for every
            // pending assignment.
            IKey[] candidateCurveKeys = pendingResultUpdateCandidateCurveKeys as IKey[] ?? pendingResultUpdateCandidateCurveKeys.ToArray();
            foreach (MarkerAssignmentModel pendingMarkerAssignment in pendingMarkerAssignments)
            {
                if (isRemoval)
                {
                    // All curves in the pending list count as losing the marker together. A parent
                    // that is also being cleared therefore does not keep a child marked.
                    List<IKey> pendingRemoveMarkerCurveKeys = pendingMarkerAssignments.Select(a => a.CurveKey).ToList();
                    IEnumerable<IKey> pendingResultUpdateCurveKeys = GetPendingMarkerRemovalCurveKeys(isExclude, pendingMarkerAssignment, pendingRemoveMarkerCurveKeys, candidateCurveKeys);
                    pendingCurveKeys.AddRange(pendingResultUpdateCurveKeys);
                }
                else
                {
                    IEnumerable<IKey> pendingResultUpdateCurveKeys = GetPendingMarkerCurveKeys(isExclude, pendingMarkerAssignment, candidateCurveKeys);
                    pendingCurveKeys.AddRange(pendingResultUpdateCurveKeys);
                }
            }
            return pendingCurveKeys;
        }

        private IEnumerable<IKey> GetPendingMarkerCurveKeys(bool isExclude, MarkerAssignmentModel pendingMarkerAssignment, IEnumerable<IKey> pendingResultUpdateCandidateCurveKeys)
        {
            // For an addition, a candidate counts if it does not have the marker yet (or, for
            // excludes, is not yet excluded) and is the assigned curve itself or one of its
            // descendants. For example, with a new exclude on group G, a child C that is not yet
            // excluded counts, while a child already excluded through another parent does not.
            return pendingResultUpdateCandidateCurveKeys.Where(candidateCurveKey => isExclude ? !IsCurveExcluded(candidateCurveKey) : !HasCurveThisMarker(candidateCurveKey, pendingMarkerAssignment.MarkerKey)).Where(candidateCurveKey => Equals(pendingMarkerAssignment.CurveKey, candidateCurveKey) || IsParentCurve(candidateCurveKey, pendingMarkerAssignment.CurveKey)).ToList();
        }

        private IEnumerable<IKey> GetPendingMarkerRemovalCurveKeys(bool isExclude, MarkerAssignmentModel pendingMarkerAssignment, List<IKey> pendingRemoveMarkerCurveKeys, IEnumerable<IKey> pendingResultUpdateCandidateCurveKeys)
        {
            // For a removal, a candidate counts if it has the marker now, would not keep it
            // through some other parent that is not also being cleared, and is the assigned curve
            // or one of its descendants.
            return pendingResultUpdateCandidateCurveKeys
                .Where(candidateCurveKey => isExclude ? IsCurveExcluded(candidateCurveKey) : HasCurveThisMarker(candidateCurveKey, pendingMarkerAssignment.MarkerKey))
                .Where(candidateCurveKey => isExclude ? !HasExcludedParentAfterExcludeRemoval(candidateCurveKey, pendingRemoveMarkerCurveKeys) : !HasParentWithThisMarkerAfterMarkerRemoval(candidateCurveKey, pendingMarkerAssignment, pendingRemoveMarkerCurveKeys))
                .Where(candidateCurveKey => Equals(pendingMarkerAssignment.CurveKey, candidateCurveKey) || IsParentCurve(candidateCurveKey, pendingMarkerAssignment.CurveKey)).ToList();
        }

        /// <summary>
        /// True if some direct parent outside the removal list is still excluded, including by
        /// inheritance. For example, if C has parents G1 and G2, G1 is in the list and G2 is
        /// excluded, the result is true, so C stays excluded and is not reported.
        /// </summary>
        private bool HasExcludedParentAfterExcludeRemoval(IKey curveKey, IEnumerable<IKey> pendingRemoveExcludeCurveKeys)
        {
            ReadOnlyCollection<IKey> parentCurveKeys = GetCurveRelationshipGlobalAndLocal(curveKey).ParentCurveKeys;
            if (!parentCurveKeys.Any())
                return false;
            List<IKey> parentCurveKeysRemovedExcludeChecked = parentCurveKeys.Except(pendingRemoveExcludeCurveKeys).ToList();
            if (!parentCurveKeysRemovedExcludeChecked.Any())
                return false;
            return parentCurveKeysRemovedExcludeChecked.Any(IsCurveExcluded);
        }

        /// <summary>
        /// Same as HasExcludedParentAfterExcludeRemoval, but for one specific marker key instead of
        /// exclusion as a whole.
        /// </summary>
        private bool HasParentWithThisMarkerAfterMarkerRemoval(IKey curveKey, MarkerAssignmentModel pendingMarkerAssignment, IEnumerable<IKey> pendingRemoveMarkerCurveKeys)
        {
            ReadOnlyCollection<IKey> parentCurveKeys = GetCurveRelationshipGlobalAndLocal(curveKey).ParentCurveKeys;
            if (!parentCurveKeys.Any())
                return false;
            List<IKey> parentCurveKeysRemovedMarkerChecked = parentCurveKeys.Except(pendingRemoveMarkerCurveKeys).ToList();
            if (!parentCurveKeysRemovedMarkerChecked.Any())
                return false;
            return parentCurveKeysRemovedMarkerChecked.Any(parentCurveKey => HasCurveThisMarker(parentCurveKey, pendingMarkerAssignment.MarkerKey));
        }

        public bool HasPendingGlobalUpdates()
        {
            // Only exclude differences count here. Other markers that differ between the sets do
            // not make this true.
            return GetAddedExcludeCurveKeys().Count > 0 || GetRemovedExcludeCurveKeys().Count > 0;
        }

        public void LogCurveExcludeToAuditTrailAtSynchronize(List<IKey> resultUpdateCandidateCurveKeys)
        {
            List<IKey> pendingExcludeCurveKeys = PendingExcludeCurveKeys(resultUpdateCandidateCurveKeys);
            List<IKey> pendingIncludeCurveKeys = PendingIncludeCurveKeys(resultUpdateCandidateCurveKeys);
            // Logs for the curves among the candidates that would be excluded, then for those that
            // would be included again. These calls only write the audit log and change no
            // assignments.
            foreach (IKey pendingExcludeCurveKey in pendingExcludeCurveKeys)
                    Owner.LogCurveExcluded(pendingExcludeCurveKey);
            foreach (IKey pendingIncludeCurveKey in pendingIncludeCurveKeys)
                Owner.LogCurveIncluded(pendingIncludeCurveKey);
        }

        public void SynchronizeLocalMarkerAssignmentsWithGlobal()
        {
            // Starts from a copy of the global set, so the global set itself is never changed by
            // the synchronization.
            MarkerAssignmentsModel localMarkerAssignments = MarkerAssignmentsGlobal.Clone();
            // The curve keys are materialized before the loop, and each curve is handled once.
            foreach (IKey curveKey in MarkerAssignmentsLocal.MarkerAssignments.Select(a => a.CurveKey).Distinct().ToList())
            {
                // Only the curve's own local exclude in the current local set is checked, not
                // inherited ones. It must run before the assignment below, which replaces the
                // local set.
                if (MarkerAssignmentsLocal.HasCurveThisMarker(curveKey, MarkerDefinitions.GetExcludeLocalMarkerDefinition.Key) && !localMarkerAssignments.HasCurveThisMarker(curveKey, MarkerDefinitions.GetExcludeGlobalMarkerDefinition.Key))
                    localMarkerAssignments.AddMarkerAssignment(new MarkerAssignmentModel(curveKey, MarkerDefinitions.GetExcludeLocalMarkerDefinition.Key));
            }
            // Goes through the redirecting setter, so the owner's local instance receives the
            // clone's content.
            MarkerAssignmentsLocal = localMarkerAssignments;
            // The whole local set has changed, so both caches are cleared.
            ClearMarkerCache();
        }

        /// <summary>
        /// Raised by AddMarkerAssignmentsRequest and RemoveMarkerAssignmentsRequest. Nothing
        /// happens when there are no subscribers.
        /// </summary>
        public event EventHandler<MarkerAssignmentsUpdateRequestEventArgs> MarkerAssignmentsUpdateRequest;

        private void RaiseMarkerAssigmentsUpdateRequest(MarkerAssignmentsUpdateRequestEventArgs e)
        {
            MarkerAssignmentsUpdateRequest?.Invoke(this, e);
        }

        /// <summary>
        /// Raised by EditMarkerDefinitions so that a subscriber can handle editing the definitions.
        /// </summary>
        public event EventHandler EditMarkerDefinitionsRequest;

        public void EditMarkerDefinitions()
        {
            RaiseEditMarkerDefinitionsRequest();
        }

        private void RaiseEditMarkerDefinitionsRequest()
        {
            EditMarkerDefinitionsRequest?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Handles changes from both relationship models. New parents or children change which
        /// markers are inherited, so every cache entry becomes stale.
        /// </summary>
        private void RelationshipChanged(Object sender, EventArgs eventArgs)
        {
            ClearMarkerCache();
        }

        /// <summary>
        /// Clears both caches, because a single change may affect the resolution from either set.
        /// </summary>
        private void ClearMarkerCache()
        {
            _markerCacheGlobal.Clear();
            _markerCacheLocal.Clear();
        }

        /// <summary>
        /// Picks the cache by the same flag used to compute the value, so global and local lookups
        /// never mix.
        /// </summary>
        private bool MarkerCacheTryGetValue(IKey curveKey, out IList<Guid> assignedMarkers, bool isFromGlobalAssignments)
        {
            if (isFromGlobalAssignments)
                return _markerCacheGlobal.TryGetValue(curveKey, out assignedMarkers);
            return _markerCacheLocal.TryGetValue(curveKey, out assignedMarkers);
        }

        private void SetMarkerCacheValue(IKey curveKey, IList<Guid> assignedMarkers, bool isFromGlobalAssignments)
        {
            if (isFromGlobalAssignments)
                _markerCacheGlobal[curveKey] = assignedMarkers;
            else
                _markerCacheLocal[curveKey] = assignedMarkers;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Unsubscribes from both relationship models once. Later calls return at once because of
        /// _disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;
            if (disposing)
            {
                CurveRelationshipsGlobal.RelationshipChanged -= RelationshipChanged;
                CurveRelationshipsLocal.RelationshipChanged -= RelationshipChanged;
            }
            _disposed = true;
        }
    }
}
