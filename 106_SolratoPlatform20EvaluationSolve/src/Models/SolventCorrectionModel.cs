/*
 * Builds the solvent correction calibration curves for an evaluation and applies them to produce
 * solvent-corrected curves. Curves from the data provider are grouped by cycle into a map that
 * most members read. Each calibration curve pairs a reference-subtracted curve with its reference
 * and active parent curves. When correction has already been performed, the curves are rebuilt
 * from the saved entity with their saved exclusions; otherwise they are built from the runs and
 * outliers are excluded automatically. Bulk lines taken from report point responses are checked
 * against the curves to flag responses outside the correction range. PerformSolventCorrection then
 * creates the corrected curves, hands them to the data provider, saves the curve choices to the
 * entity and notifies a callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SolventCorrection;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models.SolventCorrector;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Manager;
using Solrato.SignalProcessing.SignalCorrection.SolventCorrection;
using FlowCellType = Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.FlowCellType;

namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models
{
    /// <summary>
    /// Wraps a SolventCorrectionEntity. Most public state is a working copy that is written back to
    /// the entity only by SaveToEntity.
    /// </summary>
    public class SolventCorrectionModel
    {
        /// <summary>
        /// Reads and writes the entity directly, so this value is the persisted state. SaveToEntity
        /// sets it to true.
        /// </summary>
        public bool SolventCorrectionPerformed
        {
            get { return entity.SolventCorrectionPerformed; }
            set { entity.SolventCorrectionPerformed = value; }
        }

        /// <summary>
        /// Computed once in the constructor. It is not refreshed by UpdateAfterChannelsChanged.
        /// </summary>
        public bool HaveSolventCorrections { get; private set; }
        public ChartCaptionModel SolventCorrectionChartCaptionModel { get; private set; }
        public ChartCaptionModel SensorgramChartCaptionModel { get; private set; }

        /// <summary>
        /// Working copy of the entity value. It is written back only in SaveToEntity and reset from
        /// the entity on cancel. GetOutsideRange uses it when testing whether a response lies
        /// within a curve's range.
        /// </summary>
        public int ExtrapolationRange { get; set; }

        /// <summary>
        /// Built on first access and cached. UpdateAfterChannelsChanged and
        /// SolventCorrectionCanceled set the cache to null, so the next access rebuilds it.
        /// </summary>
        public List<SolventCorrectionCurve> SolventCorrectionCurves 
            => _solventCorrectionCurves ?? (_solventCorrectionCurves = CreateSolventCorrectionCurves());

        internal SolventCorrectionSelection SelectedPoints = new SolventCorrectionSelection();

        public SolventCorrectionModel(ISolventCorrectionDataProvider dataProvider, ICurveRelationships curveRelationships,
            IDespiker despiker, SolventCorrectionEntity entity, MarkerManager markerManager)
        {
            this.dataProvider = dataProvider;
            // The cycle map must exist before SolventCorrectionCycles is called further down. This
            // call only needs dataProvider, which is assigned on the line above.
            UpdateCycleCurveMap();
            this._curveRelationships = curveRelationships;
            _despiker = despiker;
            this.entity = entity;
            // IsCurveExclusionDenied is passed as a delegate. It reads entity and the cycle map,
            // so both must be set before the markers call it.
            _markerManager = new SolventCorrectionMarkers(markerManager, curveRelationships, IsCurveExclusionDenied);
            
            ExtrapolationRange = entity.ExtrapolationRange;
            HaveSolventCorrections = SolventCorrectionCycles().Any();
            WasChangesApplied = false;

            // A missing caption entity is created with defaults and stored on the entity itself,
            // so it is saved along with the entity. The system caption provider always returns
            // null.
            if (entity.SolventCorrectionChartCaption == null)
            {
                entity.SolventCorrectionChartCaption = ChartCaptionModel.CreateDefaultEntity(false);
            }
            SolventCorrectionChartCaptionModel = new ChartCaptionModel(entity.SolventCorrectionChartCaption, new SystemCaptionProvider(() => null));

            if (entity.SensorgramChartCaption == null)
            {
                entity.SensorgramChartCaption = ChartCaptionModel.CreateDefaultEntity(false);
            }
            SensorgramChartCaptionModel = new ChartCaptionModel(entity.SensorgramChartCaption, new SystemCaptionProvider(() => null));
        }

        /// <summary>
        /// Groups the provider's curves by their CycleModel. Only cycles that have at least one
        /// curve become keys.
        /// </summary>
        void UpdateCycleCurveMap()
        {
            _cycleCurveMap = dataProvider.CurvesForSolventCorrection()
                .GroupBy(c => c.Cycle)
                .ToDictionary(
                    x => x.Key,
                    x => x.ToList()
                );
        }

        /// <summary>
        /// Rebuilds the map from the provider and drops the cached curves, so the next read of
        /// SolventCorrectionCurves builds them again from the new channels.
        /// </summary>
        public void UpdateAfterChannelsChanged()
        {
            UpdateCycleCurveMap();
            _solventCorrectionCurves = null;
        }

        public static ChartSettingsModel CreateChartSettingsModel()
        {
            return new ChartSettingsModel(new ChartSettingsEntity());
        }

        /// <summary>
        /// Uses the dictionary indexer, so a cycle that is not a key throws KeyNotFoundException.
        /// The callers here pass cycles taken from the map's own keys.
        /// </summary>
        IList<ICurveDataModel> CreateCurvesInCycleList(CycleModel cycle)
        {
            return _cycleCurveMap[cycle];
        }

        /// <summary>
        /// Sorts by CycleNumber only. OrderBy is stable, so cycles from different runs that share a
        /// number keep the map's enumeration order.
        /// </summary>
        IEnumerable<CycleModel> CreateAllCyclesInOrderList()
        {
            return _cycleCurveMap.Keys.OrderBy(c => c.CycleNumber).ToList();
        }

        /// <summary>
        /// After a performed correction, the saved curves, inclusion flags and excluded points are
        /// restored as they are. Otherwise fresh curves get automatic outlier exclusion.
        /// </summary>
        List<SolventCorrectionCurve> CreateSolventCorrectionCurves()
        {
            if (entity.SolventCorrectionPerformed)
            {
                return CreateFromEntity();
            }

            var curves = CreateFromRuns();
            AutomaticOutlierExclusion(curves);
            return curves;
        }

        /// <summary>
        /// Rebuilds one curve per saved curve entity. Single throws unless exactly one cycle
        /// matches both the saved cycle number and the run. The flow cell is converted between the
        /// two enums by name, so Enum.Parse throws if the name is missing. If no RefSub curve
        /// matches, GetParentCurve returns null for both parent curves.
        /// </summary>
        List<SolventCorrectionCurve> CreateFromEntity()
        {
            return entity.CorrectionCurves.Select(curveEntity =>
            {
                var run = curveEntity.RunGuid;
                var flowCell = (FlowCellType) Enum.Parse(typeof(FlowCellType), curveEntity.FlowCell.ToString());
                var cycle = CreateAllCyclesInOrderList().Single(c =>
                    c.CycleNumber == curveEntity.Cycle && c.RunId.Equals(run));
                var curves = CreateCurvesInCycleList(cycle).Where(c => c.CurveOrigin.FlowChannel == curveEntity.Channel).ToList();
                var refSubCurve = curves.FirstOrDefault(c =>
                    c.CurveOrigin.SensorgramType == SensorgramType.RefSub &&
                    c.CurveOrigin.FlowCell == flowCell);
                var refCurve = GetParentCurve(refSubCurve, curves, SensorgramType.Ref);
                var curve = GetParentCurve(refSubCurve, curves, SensorgramType.Act);
                var solventCorrectionCurve = new SolventCorrectionCurve(cycle, curveEntity.IsIncluded, refCurve, curve, refSubCurve);
                solventCorrectionCurve.ExcludeOutliers(curveEntity.ExcludedPointIndexes);
                return solventCorrectionCurve;
            }).ToList();
        }

        /// <summary>
        /// Works through each solvent correction cycle, then each distinct channel, and processes
        /// the RefSub curves in parallel. A RefSub curve is skipped when it has no Ref parent, the
        /// Ref has no correction points, there is no Act parent, or any of the three curves is
        /// excluded by a marker.
        /// </summary>
        List<SolventCorrectionCurve> CreateFromRuns()
        {
            var curves = new List<SolventCorrectionCurve>();
            foreach (var cycle in SolventCorrectionCycles())
            {
                var curvesInCycle = CreateCurvesInCycleList(cycle);
                foreach (var channel in curvesInCycle.Select(c => c.CurveOrigin.FlowChannel).Distinct())
                {
                    var channelCurves = curvesInCycle.Where(c => c.CurveOrigin.FlowChannel == channel).ToList();
                    var refSubCurves = channelCurves.Where(c => c.CurveOrigin.SensorgramType == SensorgramType.RefSub);
                    Parallel.ForEach(refSubCurves, refSubCurve =>
                    {
                        var refCurve = GetParentCurve(refSubCurve, channelCurves, SensorgramType.Ref);
                        if (refCurve == null)
                        {
                            return;
                        }

                        if (! SolventCorrectionCurve.HaveCorrectionPoints(refCurve))
                        {
                            return;
                        }

                        var curve = GetParentCurve(refSubCurve, channelCurves, SensorgramType.Act);
                        if (curve == null)
                        {
                            return;
                        }

                        // The lock serializes the marker check across parallel iterations.
                        lock (this)
                        {
                            if (_markerManager.IsAnyExcluded(new List<ICurveDataModel> {refSubCurve, curve, refCurve}))
                            {
                                return;
                            }
                        }
                        var solventCorrectionCurve = new SolventCorrectionCurve(cycle, true, refCurve, curve, refSubCurve);
                        // List<T> is not thread-safe, so the add is locked. Because the loop runs
                        // in parallel, the order of the curves in the list is not fixed from one
                        // build to the next.
                        lock (this)
                        {
                            curves.Add(solventCorrectionCurve);
                        }
                    });
                }
            }
            return curves;
        }

        /// <summary>
        /// Looks up the parent keys of the RefSub curve, keeps only the parents present in
        /// channelCurves, and returns the first one of the requested type. A null RefSub curve
        /// gives null.
        /// </summary>
        ICurveDataModel GetParentCurve(ICurveDataModel refSubCurve, IList<ICurveDataModel> channelCurves, SensorgramType sensorgramType)
        {
            if (refSubCurve == null)
            {
                return null;
            }
            var refCurves = _curveRelationships.GetCurveParentKeys(new List<IKey> {refSubCurve.CurveKey})
                .SelectMany(k => channelCurves.Where(c => c.CurveKey.Equals(k)));
            return refCurves.FirstOrDefault(c => c.CurveOrigin.SensorgramType == sensorgramType);
        }

        /// <summary>
        /// These three checks return true only when more than one distinct value exists, so an
        /// empty or uniform list gives false. Reading SolventCorrectionCurves can trigger the lazy
        /// build.
        /// </summary>
        public bool AnyFlowCellVariationInSolventCorrectionCurves()
        {
            return SolventCorrectionCurves.Select(c => c.FlowCell).Distinct().Count() > 1;
        }

        public bool AnyChannelVariationInSolventCorrectionCurves()
        {
            return SolventCorrectionCurves.Select(c => c.Channel).Distinct().Count() > 1;
        }

        public bool AnyRunVariationInSolventCorrectionCurves()
        {
            return SolventCorrectionCurves.Select(c => c.RunId).Distinct().Count() > 1;
        }

        /// <summary>
        /// Repeats automatic exclusion on the cached curves, building them first if they are not
        /// built yet.
        /// </summary>
        public void RecalculateSolventCorrectionCurves()
        {
            AutomaticOutlierExclusion(SolventCorrectionCurves);
        }

        /// <summary>
        /// Set to false in the constructor. Nothing else in this class changes it.
        /// </summary>
        public bool WasChangesApplied { get; set; }

        /// <summary>
        /// Runs in parallel, one calibration curve at a time. It gathers that channel's curves from
        /// every correctable cycle of the same run and turns the flow cell's report point responses
        /// into bulk lines. It then detects outlier points on the fitted curve within the range
        /// spanned by the Value of the first and last bulk line. When there are no bulk lines, the
        /// curve's exclusions stay unchanged.
        /// </summary>
        void AutomaticOutlierExclusion(IEnumerable<SolventCorrectionCurve> scCurves)
        {
            var allCycles = CreateAllCyclesInOrderList().ToList();
            Parallel.ForEach(scCurves,
                scc =>
                {
                    var allChannelCurves = allCycles
                        .Where(c => c.RunId.Equals(scc.RunId) && CreateCurvesInCycleList(c).Count > 0 &&
                                    IsOfType(c, SolventCorrectionTypes.CorrectableTypes))
                        .SelectMany(CreateCurvesInCycleList).Where(c => c.CurveOrigin.FlowChannel == scc.Channel).ToList();
                    var reportPointData = CorrectableReportPointResponses(scc.RunId, scc.Channel, scc.FlowCell, allChannelCurves).ToList();
                    var bulkLines = SolventCorrectionDataFactory.BulkRangesFor(reportPointData).ToList();
                    if (bulkLines.Any())
                    {
                        var solventCorrectionRps = scc.RefSubCurve.ReportPoints
                            .Where(IsSolventCorrection);
                        var xyValues = scc.RefSubCurve.XyValues;
                        var refXyValues = scc.RefCurve.XyValues;
                        var points = scc.FittedCurve.Points.Select(
                            p => SolventCorrectionDataFactory.CreateSolventCorrectionPoint(p, solventCorrectionRps, xyValues, refXyValues)).ToArray();
                        scc.ExcludeOutliers(OutlierDetector.FindOutlierIndexes(points, new DoubleRange(bulkLines.First().Value, bulkLines.Last().Value)));
                    }
                });
        }

        /// <summary>
        /// A deferred iterator: nothing runs until the result is enumerated. Channel curves are
        /// cached per channel within each run group. Bulk lines are computed and yielded once for
        /// each calibration curve, so several curves that share a channel and flow cell each yield
        /// their own set. Only included curves take part in the range check.
        /// </summary>
        internal IEnumerable<BulkLine> FindBulkLines()
        {
            var allCycles = CreateAllCyclesInOrderList().ToList();
            foreach (var runGroup in SolventCorrectionCurves.GroupBy(c => c.RunId))
            {
                var channelCurvesMap = new Dictionary<int, List<ICurveDataModel>>();
                foreach (SolventCorrectionCurve curve in runGroup)
                {
                    if (! channelCurvesMap.ContainsKey(curve.Channel))
                    {
                        channelCurvesMap[curve.Channel] = allCycles
                            .Where(c => c.RunId.Equals(curve.RunId) && CreateCurvesInCycleList(c).Count > 0 &&
                            IsOfType(c, SolventCorrectionTypes.CorrectableTypes))
                            .SelectMany(CreateCurvesInCycleList).Where(c => c.CurveOrigin.FlowChannel == curve.Channel).ToList();
                    }

                    var reportPointData = CorrectableReportPointResponses(curve.RunId, curve.Channel, curve.FlowCell, channelCurvesMap[curve.Channel]).ToList();
                    var allSolventCorrectionCurvesForOneChannelAndFc = runGroup.Where(
                        g => g.Channel == curve.Channel && g.FlowCell.Equals(curve.FlowCell) && g.IsIncluded)
                        .ToList();
                    foreach (var bulkLine in SolventCorrectionDataFactory.BulkRangesFor(reportPointData))
                    {
                        SetReportPointsOutsideCurve(bulkLine, allSolventCorrectionCurvesForOneChannelAndFc, reportPointData);
                        yield return bulkLine;
                    }
                }
            }
        }

        /// <summary>
        /// Changes the report point lines in place by giving each the bulk line's Position. It then
        /// stores on the bulk line the distinct outside-range entries, matched by
        /// OutsideRangeComparer.
        /// </summary>
        internal void SetReportPointsOutsideCurve(BulkLine bulkLine, IEnumerable<SolventCorrectionCurve> curves, List<BulkLine> reportPointData)
        {
            reportPointData.ForEach(l => l.Position = bulkLine.Position);
            bulkLine.OutsideRange = reportPointData.SelectMany(b => GetOutsideRange(b, curves)).Distinct(
                OutsideRange.OutsideRangeComparer).ToList();
        }

        /// <summary>
        /// Yields an entry only when every curve reports the line as outside its range. With no
        /// curves, All returns true, so the line is flagged.
        /// </summary>
        IEnumerable<OutsideRange> GetOutsideRange(BulkLine bulkLine, IEnumerable<SolventCorrectionCurve> curves)
        {
            if (curves.All(c => c.OutsideSolventCorrectionRange(bulkLine, ExtrapolationRange)))
            {
                yield return new OutsideRange
                {
                    Channel = bulkLine.Channel,
                    FlowCell = bulkLine.FlowCell,
                    RunId = bulkLine.RunId,
                    Cycle = bulkLine.Cycle,
                    Solution = bulkLine.Solution
                };
            }
        }

        /// <summary>
        /// For each RefSub curve on the given flow cell, finds its Ref parent and that parent's
        /// correctable baseline report points. Every report point with a relative response inside
        /// the injection time range after a baseline becomes one BulkLine.
        /// </summary>
        IEnumerable<BulkLine> CorrectableReportPointResponses(Guid runid, int channel, FlowCellType flowCell, List<ICurveDataModel> channelCurves)
        {
            var referenceSubtractionSolventCurves = channelCurves.Where(c =>
                c.CurveOrigin.SensorgramType == SensorgramType.RefSub &&
                c.CurveOrigin.FlowCell.Equals(flowCell));
            foreach (var refSubCurve in referenceSubtractionSolventCurves)
            {
                var refCurve = GetParentCurve(refSubCurve, channelCurves, SensorgramType.Ref);
                var curveRps = refCurve.ReportPoints;
                var baselines = SolventCorrectionDataFactory.FindCorrectableBaselineReportPoints(curveRps);
                foreach (var baselineRp in baselines)
                {
                    var injectionRange = InjectionRange(baselineRp);
                    var reportPoints = curveRps.Where(rp => rp.RelativeResponse.HasValue && injectionRange.Contains(rp.Time));
                    foreach (var rp in reportPoints)
                    {
                        if (rp.RelativeResponse.HasValue)
                        {
                            yield return new BulkLine
                            {
                                Cycle = refCurve.CurveOrigin.CycleNumber,
                                Solution = InjectionExtensions.SolutionFromTypePattern(rp.InjectionModel, rp.NamedSubInjection),
                                Value = rp.RelativeResponse.Value,
                                Channel = channel,
                                FlowCell = flowCell,
                                RunId = runid,
                                OutsideRange = new List<OutsideRange>()
                            };
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set at most once through SetSolventCorrectionPerformedCallback and invoked after a
        /// correction is performed.
        /// </summary>
        ISolventCorrectionPerformedCallback solventCorrectionPerformedCallback;
        private readonly IDespiker _despiker;
        Dictionary<CycleModel, List<ICurveDataModel>> _cycleCurveMap;
        private readonly SolventCorrectionEntity entity;
        private readonly ISolventCorrectionDataProvider dataProvider;
        private readonly ICurveRelationships _curveRelationships;
        List<SolventCorrectionCurve> _solventCorrectionCurves;
        private readonly SolventCorrectionMarkers _markerManager;

        /// <summary>
        /// Throws only if a callback is already stored. Passing null the first time leaves it
        /// unset, so a later call still succeeds.
        /// </summary>
        public void SetSolventCorrectionPerformedCallback(ISolventCorrectionPerformedCallback solventCorrectionPerformedCallback)
        {
            if (this.solventCorrectionPerformedCallback != null)
            {
                throw new InvalidOperationException("Callback already set, can be called only once.");
            }
            this.solventCorrectionPerformedCallback = solventCorrectionPerformedCallback;
        }

        /// <summary>
        /// The corrected curves go to the provider before the entity is saved and the callback is
        /// notified. SaveToEntity reads the cached curve field rather than the property, so the
        /// curves are expected to be built already, for example by PrepareSolventCorrection.
        /// </summary>
        public void PerformSolventCorrection(SolventCorrectionMarkerMode markerMode)
        {
            dataProvider.SetSolventCorrectedCurves(CreateCorrectedCurves(markerMode));
            SaveToEntity();
            solventCorrectionPerformedCallback?.SolventCorrectionPerformed();
        }

        /// <summary>
        /// Covers every cycle of a correctable type that has curves. Each RefSub curve gets a
        /// corrector from the factory, which is given this model. Curves without a corrector are
        /// skipped. For the others, the corrected curve is created and its relationship to the
        /// source curve is registered.
        /// </summary>
        List<ICurveDataModel> CreateCorrectedCurves(SolventCorrectionMarkerMode markerMode)
        {
            var scCurves = new List<ICurveDataModel>();
            foreach (var cycle in CyclesOfType(SolventCorrectionTypes.CorrectableTypes))
            {
                var curvesInCycle = CreateCurvesInCycleList(cycle);
                foreach (var curve in curvesInCycle.Where(c => c.CurveOrigin.SensorgramType == SensorgramType.RefSub))
                {
                    var corrector = SolventCorrectorFactory.Create(this, cycle.RunId, cycle, curve.CurveOrigin.FlowChannel, curve.CurveOrigin.FlowCell);
                    if (corrector == null)
                    {
                        continue;
                    }
                    var refCurve = GetParentCurve(curve, curvesInCycle, SensorgramType.Ref); 
                    var scCurve = SolventCorrectionDataFactory.CreateSolventCorrectedCurve(curve, cycle, refCurve, corrector, _despiker, _markerManager, markerMode);
                    _curveRelationships.AddRelationship(SolventCorrectionDataFactory.CreateCurveRelationships(scCurve, curve, corrector));
                    scCurves.Add(scCurve);
                }
            }
            return scCurves;
        }

        /// <summary>
        /// Marks correction as performed and saves the range and each curve's inclusion flag,
        /// identity and excluded point indexes. The flow cell is converted to the data-layer enum
        /// by name.
        /// </summary>
        void SaveToEntity()
        {
            entity.SolventCorrectionPerformed = true;
            entity.ExtrapolationRange = ExtrapolationRange;
            entity.CorrectionCurves = _solventCorrectionCurves.Select(sc => new SolventCorrectionCurveEntity
            {
                IsIncluded = sc.IsIncluded,
                Cycle = sc.CycleNumber,
                Channel = sc.Channel,
                RunGuid = sc.RunId,
                FlowCell = (FlowCellTypeDal)Enum.Parse(typeof(FlowCellTypeDal), sc.FlowCell.ToString()),
                ExcludedPointIndexes = sc.ExcludedPointIndexes()
            }).ToList();
        }

        /// <summary>
        /// Returns cycles whose step purpose is SolventCorrection and that have curves, in
        /// cycle-number order.
        /// </summary>
        IEnumerable<CycleModel> SolventCorrectionCycles()
        {
            return CyclesOfType(new List<CycleDataModel.StepPurposeDataModelType>
                {CycleDataModel.StepPurposeDataModelType.SolventCorrection});
        }

        /// <summary>
        /// Deferred LINQ, so the map is read again each time the result is enumerated.
        /// </summary>
        IEnumerable<CycleModel> CyclesOfType(IEnumerable<CycleDataModel.StepPurposeDataModelType> types)
        {
            return CreateAllCyclesInOrderList().Where(c => CreateCurvesInCycleList(c).Any() && IsOfType(c, types));
        }

        static bool IsOfType(CycleModel c, IEnumerable<CycleDataModel.StepPurposeDataModelType> types)
        {
            return types.Contains(c.Step.Purpose);
        }

        public void SynchronizeMarkers()
        {
            _markerManager.SynchronizeMarkers();
        }

        /// <summary>
        /// Once a correction has been performed, cancel keeps the current state. Otherwise the
        /// cached curves and any manual exclusions are dropped, and the range is restored from the
        /// entity.
        /// </summary>
        public void SolventCorrectionCanceled()
        {
            if (SolventCorrectionPerformed)
            {
                return;
            }
            _solventCorrectionCurves = null;
            ExtrapolationRange = entity.ExtrapolationRange;
        }

        /// <summary>
        /// Denied only after a correction has been performed and only for curves in a solvent
        /// correction cycle. An unknown key gives a null cycle, which no cycle list contains.
        /// </summary>
        public bool IsCurveExclusionDenied(IKey curveKey)
        {
            return SolventCorrectionPerformed && SolventCorrectionCycles().Contains(CurvCycleFromCurveKey(curveKey));
        }

        /// <summary>
        /// Searches every cycle's curves linearly and returns the first cycle that holds the key.
        /// </summary>
        CycleModel CurvCycleFromCurveKey(IKey curveKey)
        {
            return CreateAllCyclesInOrderList().FirstOrDefault(c => CreateCurvesInCycleList(c).Any(curve => curve.CurveKey.Equals(curveKey)));
        }

        /// <summary>
        /// Builds the cached curves now instead of waiting for the first property read. Existing
        /// curves are kept.
        /// </summary>
        public void PrepareSolventCorrection()
        {
            if (_solventCorrectionCurves == null)
            {
                _solventCorrectionCurves = CreateSolventCorrectionCurves();
            }
        }

        /// <summary>
        /// Column header texts for the curve table.
        /// </summary>
        public const string TableHeaderIncluded = "Included";
        public const string TableHeaderExcludedCount = "#Excluded";
        public const string TableHeaderCycle = "Cycle";
        public const string TableHeaderChannel = "Channel";
        public const string TableHeaderFlowCell = "Flow cell";
        public const string TableHeaderChi2 = "Chi² (RU²)";
        public const string TableHeaderY0 = "Y0 (RU)";
        public const string TableHeaderRunNumber = "Run";
        public const string TableHeaderImmobilizedLigand = "Immobilized ligand";
        public const string TableHeaderImmobilizedLevel = "Immobilization level (RU)";
        public const string TableHeaderTemperature = "Temperature (°C)";

        /// <summary>
        /// Matches the report point type by exact string comparison.
        /// </summary>
        static bool IsSolventCorrection(ReportPointDataModel rp)
        {
            return rp.ReportPointType == "Solvent level";
        }

        /// <summary>
        /// An injection with no stop time is open-ended. For example, a start of 120 with no stop
        /// gives the range 120 to double.MaxValue.
        /// </summary>
        static DoubleRange InjectionRange(ReportPointDataModel baseline)
        {
            var from = baseline.InjectionModel.StartTime;
            var to = baseline.InjectionModel.StopTime ?? double.MaxValue;
            return new DoubleRange(from, to);
        }
    }
}
