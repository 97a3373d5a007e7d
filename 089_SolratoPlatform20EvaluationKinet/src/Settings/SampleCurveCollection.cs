/*
 * Holds a sample's kinetic curves, built from the persisted entity's curve list, and ties each
 * curve to a blank-subtraction curve set. The constructor stores its dependencies and then wraps
 * each stored curve entity in a KinCurveModel, using the filter, remove-ranges and injection
 * models. Add keeps the entity list and the in-memory list in step. UpdateBlankSubtraction
 * rebuilds a key-indexed dictionary of shared blank sets, and the blank-curve properties read only
 * that dictionary, so they reflect the last call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.BlankSubtraction;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    public class SampleCurveCollection : IEnumerable<KinCurveModel>
    {
        #region --- LowLevelProperties (private) ---

        private readonly IDespiker _despiker;

        /// <summary>
        /// Not readonly because Init assigns it after construction; its order follows
        /// Entity.CurveList.
        /// </summary>
        private List<KinCurveModel> _curveList; 
        private readonly AffinityRangeModel _affinityRange;
        /// <summary>
        /// Blank curve sets keyed by SubtractionKinCurveSet.Key, so curves whose blank definitions
        /// give the same key share one set instance; UpdateBlankSubtraction empties and refills it.
        /// </summary>
        private readonly Dictionary<string, SubtractionKinCurveSet> _blankCurveSets;
        private readonly RemoveRangesCurveSetModel _removeRangesCurveSetModel;
        private readonly VariableAndResponseInjectionProvider _variableAndResponseInjectionProvider;

        private SampleCurveCollectionEntity Entity { get; }
        private KineticsAffinityBlankSubtractionModel BlankSubtractionModel { get; }
        private KineticsAffinityBlankSubtractionSettings BlankSubtractionSettings { get; }

        #endregion

        #region --- Properties ---

        public int CurvesCount => _curveList.Count;
        public int IncludedCurvesCount => _curveList.Count(c => c.Markers.Included);

        /// <summary>
        /// Builds a new list on each call, so later changes to the collection do not show in a list
        /// that was already taken.
        /// </summary>
        public ReadOnlyCollection<KinCurveModel> AllIncludedCurves =>
            _curveList.Where(c => c.Markers.Included).ToList().AsReadOnly();

        /// <summary>
        /// Null when no curve is included.
        /// </summary>
        public KinCurveModel AnyIncludedCurve => _curveList.FirstOrDefault(c => c.Markers.Included);

        public float? MolecularWeight
        {
            get
            {
                // Each included curve's molecular weight is collected without duplicates: weights
                // 150 and 150 give [150] and return 150, while 150 and 160 give two entries and
                // return null. No included curves also returns null.
                var molecularWeights = _curveList.Where(c => c.Markers.Included)
                    .Select(c => c.VariableAndResponseInjectionProvider
                        .ResponseInjection(c.Injections)
                        .MolecularWeightFromTypePatternPreferSubInjectionA())
                    .Distinct().ToList();
                return molecularWeights.Count == 1 ? molecularWeights[0] : null;
            }
        }

        /// <summary>
        /// Blank curves from every set, excluded ones included, merged by DistinctKinCurveComparer
        /// and ordered by cycle number. This is empty until UpdateBlankSubtraction has run, and
        /// also in NoSubtraction mode, because no sets are added then.
        /// </summary>
        public IEnumerable<KinCurveModel> UsedBlankCurves =>
            _blankCurveSets
                .SelectMany(keyVal => keyVal.Value.SubtractionCurvesWithExcluded)
                .Distinct(new DistinctKinCurveComparer())
                .OrderBy(c => c.CurveOrigin.CycleNumber);

        /// <summary>
        /// Same as UsedBlankCurves but takes only each set's SubtractionCurves, leaving out
        /// excluded blanks.
        /// </summary>
        public IEnumerable<KinCurveModel> IncludedUsedBlankCurves =>
            _blankCurveSets
                .SelectMany(keyVal => keyVal.Value.SubtractionCurves)
                .Distinct(new DistinctKinCurveComparer())
                .OrderBy(c => c.CurveOrigin.CycleNumber);

        public IEnumerable<SubtractionKinCurveSet> BlankCurveSets => _blankCurveSets.Values;

        #endregion

        #region --- CreateNew ---

        public SampleCurveCollection(CurveFilterModel filterModel,
            KineticsAffinityBlankSubtractionModel blankSubtractionModel,
            KineticsAffinityBlankSubtractionSettings blankSubtractionSettings,
            AffinityRangeModel affinityRange,
            RemoveRangesCurveSetModel removeRangesCurveSetModel,
            VariableAndResponseInjectionProvider variableAndResponseInjectionProvider,
            SampleCurveCollectionEntity entity,
            IDespiker despiker)
        {
            _despiker = despiker;
            _blankCurveSets = new Dictionary<string, SubtractionKinCurveSet>();
            _removeRangesCurveSetModel = removeRangesCurveSetModel;
            _variableAndResponseInjectionProvider = variableAndResponseInjectionProvider;
            Entity = entity;
            BlankSubtractionModel = blankSubtractionModel;
            BlankSubtractionSettings = blankSubtractionSettings;
            _affinityRange = affinityRange;
            // Init must come last because it reads Entity, _affinityRange,
            // _removeRangesCurveSetModel, _variableAndResponseInjectionProvider and _despiker
            // assigned above; the blank sets stay empty until UpdateBlankSubtraction.
            Init(filterModel);
        }

        /// <summary>
        /// Starts with an empty, non-null CurveList, which Init reads and Add appends to.
        /// </summary>
        public static SampleCurveCollectionEntity CreateDefaultEntity()
        {
            return new SampleCurveCollectionEntity
            {
                CurveList = new List<KinCurveEntity>()
            };
        }

        #endregion

        #region --- Init ---

        private void Init(CurveFilterModel filterModel)
        {
            // Each stored curve entity is matched by its CurveKey to the filter's curve and to the
            // remove-ranges curve model.
            _curveList = Entity.CurveList.Select(c => new KinCurveModel(
                    curveModel: filterModel.CurveFor(new StringKey(c.CurveKey)),
                    affinityRange: _affinityRange,
                    removeRangesCurveModel: _removeRangesCurveSetModel.GetCurveModel(new StringKey(c.CurveKey)),
                    variableAndResponseInjectionProvider: _variableAndResponseInjectionProvider,
                    entity: c,
                    despiker: _despiker))
                .ToList();
        }

        #endregion

        #region --- IEnumerable ---
        public IEnumerator<KinCurveModel> GetEnumerator() => _curveList.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        #endregion

        #region --- BlankSubtraction ---

        internal void UpdateBlankSubtraction()
        {
            // Clearing first drops sets built under earlier settings, so only sets referenced by
            // the current curves remain.
            _blankCurveSets.Clear();
            foreach (var curveModel in _curveList)
            {
                var curveSet = GetExistingOrAddSubtractionCurveSet(curveModel);
                
                // In NoSubtraction mode the curve receives null as its set.
                curveModel.Update(curveSet);
            }
        }

        private SubtractionKinCurveSet GetExistingOrAddSubtractionCurveSet(ICurveModel curve)
        {
            if (BlankSubtractionSettings.BlankSubtractionMode == BlankSubtractionMode.NoSubtraction)
            {
                return null;
            }
            
            // Blank definitions are looked up per curve from the current settings. The list that
            // includes excluded definitions is used, so each set also carries the excluded blanks
            // that UsedBlankCurves lists.
            var result = BlankSubtractionModel.GetBlankDefinitions(BlankSubtractionSettings, curve);

            var kinCurves = GetKinCurvesFromBlankDefinitions(result.BlankDefinitionsWithExcluded);

            return GetExistingOrAddBlankCurveSet(new SubtractionKinCurveSet(kinCurves));
        }

        private IEnumerable<KinCurveModel> GetKinCurvesFromBlankDefinitions(
            IEnumerable<BlankDefinition> blankDefinitions)
        {
            var subtractionKinCurves = new List<KinCurveModel>();
            foreach (var blankDefinition in blankDefinitions)
            {
                // Every definition is cast to BlankDefinitionCurve; any other kind of definition
                // would throw InvalidCastException here.
                var sampleCurveModel = ((BlankDefinitionCurve) blankDefinition).Curve;

                // Blank curves get a fresh default entity for their curve key and are not added to
                // Entity.CurveList, so they never become stored curves of this collection.
                subtractionKinCurves.Add(new KinCurveModel(
                    curveModel: sampleCurveModel,
                    affinityRange: _affinityRange,
                    removeRangesCurveModel: _removeRangesCurveSetModel.GetCurveModel(sampleCurveModel.CurveKey),
                    variableAndResponseInjectionProvider: _variableAndResponseInjectionProvider,
                    entity: KinCurveModel.CreateDefaultEntity(sampleCurveModel.CurveKey),
                    despiker: _despiker));
            }

            return subtractionKinCurves;
        }

        private SubtractionKinCurveSet GetExistingOrAddBlankCurveSet(
            SubtractionKinCurveSet blankCurveSet)
        {
            if (blankCurveSet == null)
            {
                return null;
            }

            // If a set with this key already exists, the new one is discarded and the existing
            // instance is returned. For example, two samples with the same blanks both get the
            // first set created.
            if (!_blankCurveSets.ContainsKey(blankCurveSet.Key))
            {
                _blankCurveSets.Add(blankCurveSet.Key, blankCurveSet);
            }

            return _blankCurveSets[blankCurveSet.Key];
        }
        #endregion

        #region --- HighLevelMethods (eg Add, Remove) ---

        public void Add(KinCurveModel curve)
        {
            if (curve == null) throw new ArgumentNullException(nameof(curve));

            // The entity goes into the stored list and the model into _curveList in the same
            // order, keeping both lists aligned as Init built them.
            curve.AddTo(Entity.CurveList);
            _curveList.Add(curve);
        }

        #endregion

        public static AffinityPointCollection CreateAffinityPointCollection(
            IEnumerable<KinCurveModel> curves)
        {
            // Each curve's AffinityPoints are merged into one collection.
            if (curves == null) throw new ArgumentNullException(nameof(curves));
            
            var affinityPoints = new AffinityPointCollection();
            foreach (var curve in curves)
            {
                foreach (var affinityPoint in curve.AffinityPoints)
                {
                    // Null entries in a curve's AffinityPoints are skipped.
                    if (affinityPoint != null)
                    {
                        affinityPoints.Add(affinityPoint);
                    }
                }
            }

            // Points from all curves are sorted together once at the end, using the collection's
            // own Sort ordering.
            affinityPoints.Sort();
            return affinityPoints;
        }
    }
}
