/*
 * Holds the sensorgram curves loaded from one or more runs, together with the reference-subtracted
 * and solvent-corrected curves derived from them. Adding a run records chip spot edit entities for
 * its curves, applies report point definitions, regenerates reference-subtracted curves and
 * recomputes the cycle number each run starts at. Which curves are visible comes from the edits
 * model and the parent links in the curve relationships: a curve counts only if it is included and
 * so are all its ancestors. The included set is cached, and each change to the curve lists or chip
 * data clears that cache.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    /// <summary>
    /// Contains Curves from one or more Runs
    /// Contains derived curves.
    /// Maintains cycle numbering
    /// </summary>
    public class EvaluationData
    {
        /// <summary>
        /// Run ids in the order their runs were added; a run is only recorded when it brings at
        /// least one curve.
        /// </summary>
        private readonly List<Guid> _runs = new List<Guid>();
        private readonly List<EditableCurveDataModel> _curvesFromRuns = new List<EditableCurveDataModel>();
        private readonly List<ICurveDataModel> _refSubCurves = new List<ICurveDataModel>();
        private readonly List<ICurveDataModel> _solventCorrectedCurves = new List<ICurveDataModel>();
        /// <summary>
        /// First cumulative cycle number of each run, indexed by position in ascending RunNumber
        /// order rather than in the order runs were added.
        /// </summary>
        private readonly List<int> _cumulativeStartCycleNumbers = new List<int>();
        private readonly ICurveRelationships _curveRelationships;
        private readonly IReportPointDefinitionApplier _reportPointDefinitionApplier;
        private readonly ReferenceSubtractor _referenceSubtractor;
        /// <summary>
        /// Cache of the included curves; null means it must be rebuilt on the next read.
        /// </summary>
        private ReadOnlyCollection<ICurveDataModel> _includedCurves;

        public EvaluationDataEditsModel DataEdits { get; }

        public IEnumerable<Guid> Runs => _runs.AsReadOnly();

        public EvaluationMetadata EvaluationMetadata { get; }

        public bool HasSolventCorrectedCurves => _solventCorrectedCurves.Any();

        public bool IsAnyOpenedRunRunning { get; private set; }

        public ICurveRelationships CurveRelationships => _curveRelationships;

        /// <summary>
        /// The reference subtractor is built from the same curve relationships this instance
        /// exposes, so derived curves and their parent links stay consistent.
        /// </summary>
        public EvaluationData(ICurveRelationships curveRelationships, IReportPointDefinitionApplier reportPointDefinitionApplier, IDespiker despiker, EvaluationDataEditsModel dataEditsModel, IEvaluationSaveStatusProvider evaluationSaveStatusProvider)
        {
            _curveRelationships = curveRelationships;
            _reportPointDefinitionApplier = reportPointDefinitionApplier;
            _referenceSubtractor = new ReferenceSubtractor(curveRelationships, despiker);
            DataEdits = dataEditsModel;
            EvaluationMetadata = new EvaluationMetadata(evaluationSaveStatusProvider);
        }

        internal void AddCurvesFromRun(Guid runId, List<EditableCurveDataModel> curvesFromRun)
        {
            AddCurvesFromRun(runId, curvesFromRun, false);
        }

        /// <summary>
        /// The steps run in a fixed order: chip spot entities are created before the chip data
        /// update so that ligand and curve type lookups find an entity for every new curve.
        /// </summary>
        internal void AddCurvesFromRun(Guid runId, List<EditableCurveDataModel> curvesFromRun, bool isRunRunning)
        {
            // An empty list leaves the run unrecorded, so every id in the run list has curves
            // behind it.
            if (curvesFromRun.Any() == false)
            {
                return;
            }

            _runs.Add(runId);
            _curvesFromRuns.AddRange(curvesFromRun);
            // The new curves are already in the list here, so the injection check used for new
            // entities sees them.
            CreateChipSpotEntities(curvesFromRun);
            ApplyReportPointDefinitions(curvesFromRun);
            UpdateAtCurvesAppended();
            UpdateCumulativeStartCycleNumbers();
            // Sticky: once any added run was running, the flag stays true.
            IsAnyOpenedRunRunning |= isRunRunning;
        }

        /// <summary>
        /// Replaces any earlier solvent-corrected curves. Once the list is non-empty, later chip
        /// data updates stop regenerating reference-subtracted curves and keep the current ones.
        /// </summary>
        public void SetSolventCorrectedCurves(List<ICurveDataModel> curves)
        {
            _solventCorrectedCurves.Clear();
            _solventCorrectedCurves.AddRange(curves);
            ApplyReportPointDefinitions(curves);
            ResetIncludedCurvesCache();
        }

        /// <summary>
        /// Reapplies definitions only to included curves; excluded ones keep whatever report points
        /// they had.
        /// </summary>
        public void RecreateAllReportPoints()
        {
            ApplyReportPointDefinitions(IncludedCurves);
        }

        private void ApplyReportPointDefinitions(IEnumerable<ICurveDataModel> curves)
        {
            _reportPointDefinitionApplier.ApplyReportPointDefinitions(curves);
        }

        private void UpdateAtCurvesAppended()
        {
            UpdateAfterChipDataChange();
        }

        /// <summary>
        /// Copies ligand data from the chip spot edits, clears the include cache, then, unless
        /// solvent-corrected curves exist, updates curve types and rebuilds every
        /// reference-subtracted curve from scratch.
        /// </summary>
        public void UpdateAfterChipDataChange()
        {
            UpdateLigandNameAndWeightAfterChipDataChange();
            ResetIncludedCurvesCache();
            // With solvent correction present, curve types and reference-subtracted curves are
            // left as they were.
            if (HasSolventCorrectedCurves)
            {
                return;
            }

            UpdateCurveOriginAfterChipDataChange();
            _refSubCurves.Clear();
            // The subtractor receives a snapshot copy of the run curves, not the live list.
            List<ICurveDataModel> refsubs = _referenceSubtractor.GenerateRefsubs(_curvesFromRuns.ToList()).ToList();
            _refSubCurves.AddRange(refsubs);
            ApplyReportPointDefinitions(refsubs);
        }

        /// <summary>
        /// Curves with no matching chip spot entity keep their current ligand name and weight.
        /// </summary>
        private void UpdateLigandNameAndWeightAfterChipDataChange()
        {
            foreach (EditableCurveDataModel curveFromRun in _curvesFromRuns)
            {
                var chipSpotEntity = DataEdits.FindChipsPotEditEntity(curveFromRun.CurveOrigin.RunId, curveFromRun.CurveOrigin.FlowCell, curveFromRun.CurveOrigin.FlowChannel);
                if (chipSpotEntity != null)
                {
                    curveFromRun.ImmobilizationDataModel.LigandName = chipSpotEntity.Ligand;
                    curveFromRun.ImmobilizationDataModel.LigandWeight = chipSpotEntity.LigandWeight;
                }
            }
        }

        private void UpdateCurveOriginAfterChipDataChange()
        {
            foreach (EditableCurveDataModel curveFromRun in _curvesFromRuns)
            {
                var chipSpotEntity = DataEdits.FindChipsPotEditEntity(curveFromRun.CurveOrigin.RunId, curveFromRun.CurveOrigin.FlowCell, curveFromRun.CurveOrigin.FlowChannel);
                if (chipSpotEntity != null)
                {
                    // Only the sensorgram type changes, mapped by name from the entity's curve
                    // type; the flow cell is passed back unchanged.
                    curveFromRun.CurveOrigin = curveFromRun.CurveOrigin.WithType(chipSpotEntity.CurveType.MapByName<SensorgramType>(), curveFromRun.CurveOrigin.FlowCell);
                }
            }
        }

        /// <summary>
        /// Lazy: included curves are read when the result is enumerated, and each distinct
        /// injection type yields its entries once.
        /// </summary>
        public IEnumerable<InjectionTypeAndSubInjectionAndDissociationModel> CreateAvailableInjectionTypesAndSubInjections()
        {
            var injectionTypes = IncludedCurves.SelectMany(c => c.InjectionModels).Select(i => i.InjectionType).Distinct();

            foreach (InjectionDataModelType injectionDataModelType in injectionTypes)
            {
                switch (injectionDataModelType)
                {
                    // A Dual injection gives two entries, sub-injection A with false and B with
                    // true; every other type gives one entry with no sub-injection and true.
                    case InjectionDataModelType.Dual:
                        yield return new InjectionTypeAndSubInjectionAndDissociationModel(new InjectionTypeAndSubInjectionModel(InjectionDataModelType.Dual, NamedSubInjectionType.A), false);
                        yield return new InjectionTypeAndSubInjectionAndDissociationModel(new InjectionTypeAndSubInjectionModel(InjectionDataModelType.Dual, NamedSubInjectionType.B), true);
                        break;
                    default:
                        yield return new InjectionTypeAndSubInjectionAndDissociationModel(new InjectionTypeAndSubInjectionModel(injectionDataModelType, NamedSubInjectionType.None), true);
                        break;
                }
            }
        }

        public IEnumerable<ICurveDataModel> CreateCurvesInCycleList(CycleModel cycle)
        {
            // A null cycle gives an empty list rather than an exception.
            if (cycle == null)
            {
                return new List<ICurveDataModel>();
            }
            return IncludedCurvesInternal().Where(c => c.CurveOrigin.CycleNumber == cycle.CycleNumber && c.CurveOrigin.RunId.Equals(cycle.RunId)).ToList();
        }

        /// <summary>
        /// Distinct cycles of the included curves, sorted by run number and then by cycle number,
        /// rebuilt on every read.
        /// </summary>
        public IEnumerable<CycleModel> OrderedCycles => IncludedCurvesInternal().Select(c => c.Cycle).Distinct().OrderBy(cycle => cycle.RunNumber).ThenBy(c => c.CycleNumber).ToList();

        public IEnumerable<ICurveDataModel> IncludedCurves => IncludedCurvesInternal().ToList();

        /// <summary>
        /// Built on first use and reused until a change clears the cache; the returned collection
        /// is read-only.
        /// </summary>
        private IEnumerable<ICurveDataModel> IncludedCurvesInternal()
        {
            if (_includedCurves != null)
            {
                return _includedCurves;
            }

            var curveMap = CurveMap();
            _includedCurves = AllCurvesInternal().Where(c => IsCurveIncluded(c, curveMap)).ToList().AsReadOnly();
            return _includedCurves;
        }

        private void ResetIncludedCurvesCache()
        {
            _includedCurves = null;
        }

        /// <summary>
        /// A parent key with no curve in the map counts as not included, so a curve whose parent is
        /// absent is hidden.
        /// </summary>
        private bool IsCurveIncluded(IKey curveKey, Dictionary<IKey, ICurveDataModel> curveMap)
        {
            return curveMap.TryGetValue(curveKey, out ICurveDataModel curve) && IsCurveIncluded(curve, curveMap);
        }

        /// <summary>
        /// Curves without relationship data or without parents pass; otherwise every parent must
        /// itself be included, checked recursively up the chain.
        /// </summary>
        private bool DependentCurvesIncluded(ICurveDataModel curve, Dictionary<IKey, ICurveDataModel> curveMap)
        {
            CurveRelationshipModel curveRelationshipModel = _curveRelationships.GetCurveParents(curve.CurveKey);
            if (curveRelationshipModel == null || curveRelationshipModel.HasParents == false)
            {
                return true;
            }
            return curveRelationshipModel.ParentCurveKeys.All(key => IsCurveIncluded(key, curveMap));
        }

        /// <summary>
        /// Per run, if at least one new entity was created, the edits model is asked to make sure
        /// the run's included chip spots are not all reference spots.
        /// </summary>
        private void CreateChipSpotEntities(IEnumerable<ICurveDataModel> curves)
        {
            IGrouping<Guid, ICurveDataModel>[] groups = curves.GroupBy(c => c.CurveOrigin.RunId).ToArray();
            foreach (IGrouping<Guid, ICurveDataModel> grouping in groups)
            {
                ChipSpotEditEntityResult[] results = grouping.Select<ICurveDataModel, ChipSpotEditEntityResult>(FindOrCreateAndAddChipSpotEditEntity).ToArray();
                if (results.Any(r => r.IsNew))
                {
                    DataEdits.EnsureNotAllIncludedChipSpotsAreReferenceSpots(grouping.Key);
                }
            }
        }

        private ChipSpotEditEntityResult FindOrCreateAndAddChipSpotEditEntity(ICurveDataModel curve)
        {
            ChipSpotEditEntityResult result = FindOrCreateChipSpotEditEntity(curve.CurveOrigin.RunId, curve.CurveOrigin.FlowCell, curve.CurveOrigin.FlowChannel, curve);
            if (result.IsNew)
            {
                DataEdits.AddChipSpotEntityToChipSpotEdits(result.Entity);
            }
            return result;
        }

        /// <summary>
        /// Returns an existing entity, or builds a new one flagged IsNew; unlike the private
        /// caller, it does not add the new entity to the edits.
        /// </summary>
        public ChipSpotEditEntityResult FindOrCreateChipSpotEditEntity(Guid runId, FlowCellType flowCell, int channel, ICurveDataModel curve)
        {
            EvaluationPropertiesChipSpotEntity entity = DataEdits.FindChipsPotEditEntity(runId, flowCell, channel);
            if (entity != null)
            {
                return new ChipSpotEditEntityResult(entity, false);
            }
            // A new spot joins reference subtraction by default when the edits say all spots are
            // included, or when any run curve on that spot has injections.
            bool includeInRefSub = DataEdits.IncludeAllChipSpotsAsDefault || HasFlowCellAnyInjections(runId, flowCell, channel);
            entity = EvaluationDataEditsModel.CreateChipSpotEntity(runId, flowCell, channel, curve, includeInRefSub);
            return new ChipSpotEditEntityResult(entity, true);
        }

        /// <summary>
        /// Example: runs numbered 1 and 2 whose highest cycle numbers are 5 and 3 give start
        /// numbers 1 and 6.
        /// </summary>
        private void UpdateCumulativeStartCycleNumbers()
        {
            var cyclesInRun = _curvesFromRuns
                .GroupBy(c => c.CurveOrigin.RunNumber)
                .OrderBy(g => g.Key)
                .Select(g => g.Max(c => c.CurveOrigin.CycleNumber));

            _cumulativeStartCycleNumbers.Clear();
            int cum = 1;
            foreach (short cycles in cyclesInRun)
            {
                _cumulativeStartCycleNumbers.Add(cum);
                cum += cycles;
            }
        }

        private bool HasFlowCellAnyInjections(Guid runId, FlowCellType flowCell, int channel)
        {
            return _curvesFromRuns.Where(c => c.CurveOrigin.RunId == runId && c.CurveOrigin.FlowCell == flowCell && c.CurveOrigin.FlowChannel == channel).Any(c => c.InjectionModels.Any());
        }

        private bool IsCurveIncluded(ICurveDataModel curve, Dictionary<IKey, ICurveDataModel> curveMap)
        {
            return DataEdits.IsCurveIncluded(curve) && DependentCurvesIncluded(curve, curveMap);
        }

        private IEnumerable<ICurveDataModel> AllCurvesInternal()
        {
            return _curvesFromRuns.Concat<ICurveDataModel>(_refSubCurves).Concat(_solventCorrectedCurves);
        }

        /// <summary>
        /// Included run curves followed by all current reference-subtracted curves, which are not
        /// filtered by inclusion here.
        /// </summary>
        public IEnumerable<ICurveDataModel> CurvesForSolventCorrection()
        {
            return new List<List<ICurveDataModel>>
            {
                IncludedRunCurves().Cast<ICurveDataModel>().ToList(),
                _refSubCurves
            }.SelectMany(list => list);
        }

        public IEnumerable<RunMetadataModel> RunMetadataModels()
        {
            // One metadata model per recorded run, taken from the first curve of that run; First
            // throws if no curve carries the run id.
            return _runs.Select(runId => _curvesFromRuns.First(c => c.CurveOrigin.RunId == runId).RunMetadataModel);
        }

        public PublishedVersionModel PublishedVersionModel()
        {
            // Single throws unless all run curves share exactly one published version.
            return _curvesFromRuns.Select(c => c.PublishedVersionModel).Distinct().Single();
        }

        public int CumulativeStartCycleNumber(int runIndex)
        {
            // The index follows ascending RunNumber order; an index outside the range throws.
            return _cumulativeStartCycleNumbers[runIndex];
        }

        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public bool IsSingleRun()
        {
            // No runs at all also counts as a single run.
            return _runs.Count < 2;
        }

        public bool IsSingleChannel
        {
            get
            {
                // False when there are no included curves; otherwise true only if all share the
                // first curve's flow channel.
                var includedCurves = IncludedCurves.ToList();
                short? firstFlowChannel = includedCurves.FirstOrDefault()?.CurveOrigin.FlowChannel;
                return firstFlowChannel.HasValue && includedCurves.All(c => Equals(c.CurveOrigin.FlowChannel, firstFlowChannel.Value));
            }
        }

        /// <summary>
        /// The unit each run was imported with, once per injection type of its curves; units are
        /// kept per run, so all injection types of a run share one.
        /// </summary>
        public IEnumerable<RunInjectionTypeConcentrationUnit> RunInjectionTypeOriginalConcentrationUnits =>
            _curvesFromRuns.SelectMany(c => c.InjectionModels, (c, i) => new RunInjectionTypeConcentrationUnit(c.CurveOrigin.RunId, c.CurveOrigin.RunNumber, i.InjectionType, c.OriginalConcentrationUnit))
                .Distinct()
                .ToList();

        /// <summary>
        /// The loader takes only sensorgram curves from the runs, so an evaluation never holds others.
        /// </summary>
        public bool HasNonSensorgramCurves => false;

        /// <summary>
        /// Exposes the internal list itself, not a copy.
        /// </summary>
        public IEnumerable<EditableCurveDataModel> CurvesFromRuns()
        {
            return _curvesFromRuns;
        }

        public IEnumerable<EditableCurveDataModel> IncludedRunCurves()
        {
            Dictionary<IKey, ICurveDataModel> curveMap = CurveMap();
            // Deferred: the map is built now, but filtering happens when the result is enumerated.
            return _curvesFromRuns.Where(c => IsCurveIncluded(c, curveMap));
        }

        private Dictionary<IKey, ICurveDataModel> CurveMap()
        {
            // ToDictionary throws if two curves share a CurveKey, so keys must be unique across
            // run, reference-subtracted and solvent-corrected curves.
            return AllCurvesInternal().ToDictionary(c => c.CurveKey, c => c);
        }
    }
}
