/*
 * Holds one stage in a chain of report point adjustment models, where each stage pulls its input
 * lists from PreviousModel and hands its output on. When pulled, a stage copies each point's
 * AdjustedResponseOut into AdjustedResponseIn, then ApplyAdjustments sets a new
 * AdjustedResponseOut: NaN here when adjustments are on, and the input value when they are off.
 * The AdjustmentsAll/FilteredUpdatedSinceLastGet flags tell the next stage whether it must pull
 * again. Static helpers build report point models from curves, give each point a chart X position
 * that runs on across runs, and list which report point names share the calculation point's
 * injection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment
{
    /// <summary>
    /// Abstract base for an adjustment stage. The shared lists, the lookup map and the per-run
    /// cycle offsets are set by the Assign methods and are then read by the pull, lookup and X
    /// position code.
    /// </summary>
    public abstract class AdjustedModelBase: IAdjustedDataProvider
    {
        /// <summary>
        /// Backing field for UseAdjustments. ReadFromEntity sets it directly, so loading from the
        /// entity does not raise the update flags that the property setter raises.
        /// </summary>
        private bool _useAdjustments;

        public abstract bool IsAnyCurveUsedAsControl(List<ICurveModel> curveModels);

        public abstract bool AdjustmentPossible { get; }
        public string SelectedReportPointTypeToView { get; set; }
        /// <summary>
        /// FindFirstBindingLateReportPoint walks these names and returns the first one that appears
        /// as a ReportPointType among the keys it is given.
        /// </summary>
        private static readonly HashSet<string> ReportPointBindingLateSet = new HashSet<string>
        {
            "Enhancement level",
            "Analyte binding late",
            "SCK binding late",
            "A-B-A binding late",
            "General binding late",
        };

        /// <summary>
        /// Upstream stage. AllAdjustedValues and FilteredAdjustedValues read it without a null
        /// check, so it must be set before either is called.
        /// </summary>
        protected IAdjustedDataProvider PreviousModel { get; set; }

        protected List<ReportPointModel> FilteredReportPoints { get; private set; }
        protected List<ReportPointModel> AllReportPoints { get; private set; }
        protected List<ReportPointModel> SampleReportPoints { get; private set; }
        protected List<ReportPointModel> ControlReportPoints { get; private set; }
        public List<ReportPointModel> BlankReportPoints { get; private set; }
        public SelectableCurves AllCurves { get; private set; }

        public virtual ReportPointDataModelKey ReportPointKeyForCalculation { get; set; }
        public string ReportPointForCalculation => ReportPointKeyForCalculation?.Name;

        public ICurveTooltipInjectionDataProvider CurveTooltipInjectionDataProvider { get; protected set; }

        /// <summary>
        /// Maps each point's OriginalReportPointDataModel to this stage's point. It is rebuilt from
        /// AllReportPoints and read by both GetAdjustedValue overloads.
        /// </summary>
        protected Dictionary<ReportPointDataModel, ReportPointModel> CurveAdjustedReportPointMap { get; private set; }
        /// <summary>
        /// Despite its name, this maps each RunId to the sum of the highest cycle numbers of all
        /// earlier runs. For example, if run 1 ends at cycle 10 and run 2 at cycle 7, run 1 maps to
        /// 0 and run 2 maps to 10.
        /// </summary>
        protected Dictionary<Guid, int> MaxCyclePerRun { get; private set; }

        public CurveMarkerAssignmentModel CurveMarkerAssignment { get; private set; }
        public MarkerModel MarkerModel { get; private set; }
        public AdjustedModelBaseEntity Entity { get; set; }

        /// <inheritdoc />
        public virtual bool UseAdjustments
        {
            get => _useAdjustments;

            // Raising both flags makes the next stage pull fresh values on its next get. The
            // toggle changes what this stage outputs.
            set
            {
                _useAdjustments = value;
                AdjustmentsAllUpdatedSinceLastGet = true;
                AdjustmentsFilteredUpdatedSinceLastGet = true;
            }
        }

        public bool AdjustmentActive { get; protected set; }

        /// <summary>
        /// Recursive walk back along the chain. It is true if any earlier stage has an adjustment
        /// applied.
        /// </summary>
        public bool AnyPreviousAdjustmentActive => PreviousModel != null && 
                                                   (PreviousModel.AdjustmentActive || 
                                                    PreviousModel.AnyPreviousAdjustmentActive);

        /// <summary>
        /// The next stage reads these through its PreviousModel. Each one is cleared when this
        /// stage's matching get runs, and ApplyAdjustments sets both again.
        /// </summary>
        public bool AdjustmentsAllUpdatedSinceLastGet { get; protected set; }
        public bool AdjustmentsFilteredUpdatedSinceLastGet { get; protected set; }
        public bool AdjustmentsWillAffectOthers { get; set; }

        /// <summary>
        /// PreviousModel and the flags are set before the lists are assigned. The curve set is
        /// built from the curve models of allReportPoints, so both lists must be non-null.
        /// </summary>
        protected void SetupAdjustedModelBase(AdjustedModelBaseEntity entity, IAdjustedDataProvider previousModel,
            MarkerModel markerModel, List<ReportPointModel> allReportPoints, List<ReportPointModel> filteredReportPoints, ReportPointDataModelKey reportPointForCalculation)
        {

            PreviousModel = previousModel;

            AdjustmentsAllUpdatedSinceLastGet = true;
            AdjustmentsFilteredUpdatedSinceLastGet = true;
            AdjustmentActive = false;

            Entity = entity;
            ReportPointKeyForCalculation = reportPointForCalculation;
            // The caption provider always yields an empty string, so the caption starts with no
            // system text.
            ChartCaptionModel = new ChartCaptionModel(new ChartCaptionEntity(), new SystemCaptionProvider(() => string.Empty));

            // Copies output into input, computes the cycle offsets and X positions, builds the
            // lookup map and derives SampleReportPoints.
            AssignLocalReportPoints(allReportPoints, filteredReportPoints);

            MarkerModel = markerModel;
            AllCurves = new SelectableCurves();
            AllCurves.SetValues(allReportPoints.Select(r => r.CurveModel).ToList());
            CurveMarkerAssignment = new CurveMarkerAssignmentModel(AllCurves, markerModel);
        }

        public ChartCaptionModel ChartCaptionModel { get; private set; }

        protected void AssignControlReportPoints(IEnumerable<ReportPointModel> controlReportPoints)
        {
            ControlReportPoints = controlReportPoints.ToList();
        }

        protected void AssignSampleReportPoints(IEnumerable<ReportPointModel> sampleReportPoints)
        {
            SampleReportPoints = sampleReportPoints.ToList();
        }

        protected void AssignBlankReportPoints(IEnumerable<ReportPointModel> blankReportPoints)
        {
            BlankReportPoints = blankReportPoints.ToList();
        }

        /// <summary>
        /// Test hook: it replaces the list without copying In from Out, without X positions and
        /// without rebuilding the lookup map.
        /// </summary>
        protected void AssignAllReportPointsForTest(List<ReportPointModel> reportPoints)
        {
            AllReportPoints = reportPoints;
        }

        /// <summary>
        /// Test hook: it replaces the filtered list without copying In from Out and without X
        /// positions.
        /// </summary>
        protected void AssignFilteredReportPointsForTest(List<ReportPointModel> reportPoints)
        {
            FilteredReportPoints = reportPoints;
        }

        /// <summary>
        /// Pulls from the upstream stage only when that stage flagged a change. This stage's In
        /// becomes upstream's Out, and the map is rebuilt because its keys are the points just
        /// replaced.
        /// </summary>
        public virtual List<ReportPointModel> AllAdjustedValues()
        {
            if (PreviousModel.AdjustmentsAllUpdatedSinceLastGet)
            {
                AllReportPoints = PreviousModel.AllAdjustedValues();
                AllReportPoints.ForEach(r => r.AdjustedResponseIn = r.AdjustedResponseOut);
                MapCurvesAndAllReportPoints();
            }

            // The flag is cleared before ApplyAdjustments, which sets it again. With adjustments
            // on, the flag ends set, so the next stage pulls again on every get. With adjustments
            // off, it stays cleared.
            AdjustmentsAllUpdatedSinceLastGet = false;

            if (UseAdjustments)
            {

                ApplyAdjustments();
                // Returns a new list of cloned points rather than AllReportPoints itself.
                return AllReportPoints.Select(r => r.Clone()).ToList();
            }

            AdjustmentActive = false;
            return AllReportPoints.Select(r => r.Clone()).ToList();
        }

        /// <summary>
        /// Same pattern as AllAdjustedValues for the filtered list. It does not rebuild the map and
        /// does not recompute SampleReportPoints.
        /// </summary>
        public virtual List<ReportPointModel> FilteredAdjustedValues()
        {
            if (PreviousModel.AdjustmentsFilteredUpdatedSinceLastGet)
            {
                FilteredReportPoints = PreviousModel.FilteredAdjustedValues();
                FilteredReportPoints.ForEach(r => r.AdjustedResponseIn = r.AdjustedResponseOut);
            }

            AdjustmentsFilteredUpdatedSinceLastGet = false;

            if (UseAdjustments)
            {
                ApplyAdjustments();
                return FilteredReportPoints.Select(r => r.Clone()).ToList();
            }

            AdjustmentActive = false;
            return FilteredReportPoints.Select(r => r.Clone()).ToList();
        }

        public virtual void ApplyUsingAdjustments()
        {
            UseAdjustments = true;
            ApplyAdjustments();
        }

        public virtual void ApplyNotUsingAdjustments()
        {
            UseAdjustments = false;
            ApplyAdjustments();
        }

        /// <summary>
        /// Base behaviour: with adjustments on, Out is NaN on every point, and
        /// GetAdjustedValue(ReportPoints, key) turns that into null. With adjustments off, Out
        /// passes In through unchanged. Both flags are raised in either case so that the next stage
        /// pulls again.
        /// </summary>
        public virtual void ApplyAdjustments()
        {
            AdjustmentActive = UseAdjustments;
            AdjustmentsAllUpdatedSinceLastGet = true;
            AdjustmentsFilteredUpdatedSinceLastGet = true;

            if (UseAdjustments)
            {
                AllReportPoints.ForEach(r => r.AdjustedResponseOut = double.NaN);
                FilteredReportPoints.ForEach(r => r.AdjustedResponseOut = double.NaN);
                return;
            }

            AllReportPoints.ForEach(r => r.AdjustedResponseOut = r.AdjustedResponseIn);
            FilteredReportPoints.ForEach(r => r.AdjustedResponseOut = r.AdjustedResponseIn);
        }

        /// <summary>
        /// Dictionary.Add throws if two points share the same OriginalReportPointDataModel, so
        /// duplicates in AllReportPoints stop the rebuild.
        /// </summary>
        protected void MapCurvesAndAllReportPoints()
        {
            CurveAdjustedReportPointMap = new Dictionary<ReportPointDataModel, ReportPointModel>();

            foreach (var rp in AllReportPoints)
            {
                CurveAdjustedReportPointMap.Add(rp.OriginalReportPointDataModel, rp);
            }
        }


        /// <summary>
        /// Enumerable.Any throws on a null source, so AllReportPoints must be assigned first.
        /// </summary>
        public bool AnyReportPoints => AllReportPoints.Any();

        /// <summary>
        /// Does nothing unless an adjustment is active. Otherwise it turns adjustments off and
        /// re-applies, so Out returns to In.
        /// </summary>
        public void UnApplyAdjustments()
        {
            if (!AdjustmentActive)
            {
                return;
            }

            UseAdjustments = false;
            ApplyAdjustments();
        }

        /// <summary>
        /// Only the on/off choice is persisted here. Derived stages can add their own settings.
        /// </summary>
        public virtual void WriteToEntity()
        {
            Entity.UseAdjustments = _useAdjustments;
        }

        public virtual void ReadFromEntity()
        {
            _useAdjustments = Entity.UseAdjustments;
        }

        public virtual void ResetEntityToDefaultValues()
        {
        }

        /// <summary>
        /// Returns null when the collection has no keys, when the key is not found, when the point
        /// is not in this stage's map, or when its Out is NaN. Otherwise it returns Out.
        /// </summary>
        public virtual double? GetAdjustedValue(ReportPoints reportPoints, ReportPointDataModelKey reportPointKey)
        {
            if (reportPoints.Keys == null || !reportPoints.Keys.Any())
            {
                return null;
            }

            var reportPointDataModel = reportPoints.GetReportPoint(reportPointKey);

            if (reportPointDataModel == null)
            {
                return null;
            }

            if (CurveAdjustedReportPointMap.TryGetValue(reportPointDataModel, out var rp))
            {
                if (!double.IsNaN(rp.AdjustedResponseOut))
                {
                    return rp.AdjustedResponseOut;
                }
            }

            return null;
        }

        public virtual double? GetAdjustedValue(ReportPointDataModel reportPoint)
        {
            // Unlike the other overload, this throws KeyNotFoundException for an unmapped point
            // and returns NaN as a value rather than null.
            return CurveAdjustedReportPointMap[reportPoint].AdjustedResponseOut;
        }

        
        /// <summary>
        /// Re-pulls both lists from the upstream stage, which clears that stage's update flags. It
        /// does nothing for the first stage in the chain.
        /// </summary>
        public virtual void AssignLocalReportPoints()
        {
            if (PreviousModel != null)
            {
                AssignLocalReportPoints(PreviousModel.AllAdjustedValues(), PreviousModel.FilteredAdjustedValues());
            }
        }

        /// <summary>
        /// FindMaxCyclePerRun must run before SetXPosition, which reads its offsets. The filtered
        /// points use the offsets computed from the full list, so a filtered point whose RunId is
        /// absent from the full list makes SetXPosition throw. This is the only path here that
        /// recomputes SampleReportPoints.
        /// </summary>
        private void AssignLocalReportPoints(List<ReportPointModel> allReportPoints, List<ReportPointModel> filteredReportPoints)
        {
            AllReportPoints = allReportPoints;
            AllReportPoints.ForEach(r => r.AdjustedResponseIn = r.AdjustedResponseOut);
            FindMaxCyclePerRun();
            SetXPosition(AllReportPoints);
            MapCurvesAndAllReportPoints();

            FilteredReportPoints = filteredReportPoints;
            FilteredReportPoints.ForEach(r => r.AdjustedResponseIn = r.AdjustedResponseOut);
            SetXPosition(FilteredReportPoints);
            SampleReportPoints = ExtractSampleReportPoints(FilteredReportPoints);
        }

        /// <summary>
        /// Same steps as the private overload except that SampleReportPoints keeps its previous
        /// contents.
        /// </summary>
        public void AssignAllAndFilteredReportPoints(List<ReportPointModel> allReportPoints, List<ReportPointModel> filteredReportPoints)
        {
            AssignAllReportPoints(allReportPoints);
            AssignFilteredReportPoints(filteredReportPoints);
        }

        private void AssignAllReportPoints(List<ReportPointModel> allReportPoints)
        {
            AllReportPoints = allReportPoints;
            AllReportPoints.ForEach(r => r.AdjustedResponseIn = r.AdjustedResponseOut);
            FindMaxCyclePerRun();
            SetXPosition(AllReportPoints);
            MapCurvesAndAllReportPoints();
        }

        private void AssignFilteredReportPoints(List<ReportPointModel> filteredReportPoints)
        {
            FilteredReportPoints = filteredReportPoints;
            FilteredReportPoints.ForEach(r => r.AdjustedResponseIn = r.AdjustedResponseOut);
            SetXPosition(FilteredReportPoints);
        }

        /// <summary>
        /// Builds one output point. AdjustedResponseIn and AdjustedResponseOut both start at the
        /// raw response or slope, so an unadjusted chain passes it through unchanged.
        /// </summary>
        private static ReportPointModel NewReportPointModel(ReportPointDataModel rp, ICurveModel cu, InjectionTypeAndIndexModel captureInjectionTypeAndIndex, ReportPointControlType control, double relativeResponseOrSlope)
        {
            //Modify Control type if concentration is 0
            if (control.Equals(ReportPointControlType.Sample))
            {
                // A Sample whose unique concentration is at or below float.Epsilon, such as 0, is
                // reclassified as Conc0.
                if (rp.InjectionModel.UniqueConcentration <= float.Epsilon)
                {
                    control = ReportPointControlType.Conc0;
                }
            }

            // Uses the injection that follows the capture injection, so the baseline is taken
            // before the injection that comes after capture.
            var rpInjectionType = cu.Injections.GetNextInjection(captureInjectionTypeAndIndex);

            return new ReportPointModel
            {
                CurveModel = cu,
                AdjustedResponseIn = relativeResponseOrSlope,
                AdjustedResponseOut = relativeResponseOrSlope,
                CurveName = cu.CurveOrigin.SensorgramTypeDisplayName,
                FlowCell = cu.CurveOrigin.FlowCell,
                FlowChannel = cu.CurveOrigin.FlowChannel,
                RunId = cu.CurveOrigin.RunId,
                RunNumber = cu.CurveOrigin.RunNumber,
                CycleNumber = cu.CurveOrigin.CycleNumber,
                Ligand = cu.LigandModel.LigandName(rp.InjectionModel.InjectionTypeAndIndexModel),
                AbsoluteCaptureBaselineLevel = cu.LigandModel.CalculateAbsoluteCaptureBaselineLevel(captureInjectionTypeAndIndex),
                ImmobilizationLevel = cu.LigandModel.ImmobilizationLevel,
                AbsoluteBaselineResponse = cu.ReportPoints.AbsoluteResponsePrecedingBaseline(rpInjectionType),
                Solution = rp.InjectionModel.SolutionFromTypePattern(rp.NamedSubInjection),
                Concentration = rp.InjectionModel.ConcentrationFromTypePattern(rp.NamedSubInjection),
                MolecularWeight = rp.InjectionModel.MolecularWeightFromTypePattern(rp.NamedSubInjection),
                ControlType = control,
                RelativeResponseOrSlope = relativeResponseOrSlope,
                ReportPointType = rp.ReportPointDataModelKey.Name,
                OriginalReportPointDataModel = rp,
            };
        }

        /// <summary>
        /// Returns an empty list for a null row. Otherwise it keeps the row's points whose
        /// ReportPointType equals the given name.
        /// </summary>
        protected static List<ReportPointModel> ExtractReportPointsForRowAndType(IEnumerable<ReportPointModel> reportPoints, AdjustedTableRowModelBase row, string reportPointType)
        {
            if (row == null)
            {
                return new List<ReportPointModel>();
            }

            return ExtractReportPointsForRow(reportPoints, row).Where(r => r.ReportPointType == reportPointType).Distinct().ToList();
        }

        protected static List<ReportPointModel> ExtractReportPointsForRow(IEnumerable<ReportPointModel> reportPoints, AdjustedTableRowModelBase row)
        {
            if (row == null)
            {
                return new List<ReportPointModel>();
            }

            // A point belongs to a row when its flow channel, flow cell and curve name all match
            // the row.
            return reportPoints.Where(r => r.FlowChannel == row.Channel && r.FlowCell == row.FlowCell && r.CurveName == row.CurveSelection).Distinct().ToList();
        }

        protected static List<ReportPointModel> ExtractSampleReportPoints(List<ReportPointModel> reportPoints)
        {
            // Sample and Conc0 points together, cloned, with Distinct using ReportPointModel's
            // equality.
            return reportPoints.Where(rp => rp.ControlType == ReportPointControlType.Sample || rp.ControlType == ReportPointControlType.Conc0).Select(rp => rp.Clone()).Distinct().ToList();
        }

        protected static List<ReportPointModel> ExtractControlReportPoints(IEnumerable<ReportPointModel> reportPoints, ReportPointControlType controlType)
        {
            return reportPoints.Where(rp => rp.ControlType == controlType).Select(rp => rp.Clone()).Distinct().ToList();
        }

        // Set sample report points with concentration zero to ConcentrationZero
        protected static void SetConcentrationZeroReportPoints(List<ReportPointModel> reportPoints)
        {
            // Changes the matching points in place. Only Sample points with Concentration at or
            // below 0 move to Conc0, and other control types are left alone.
            reportPoints.Where(rp => rp.Concentration <= 0 && rp.ControlType == ReportPointControlType.Sample).ToList().ForEach(r => r.ControlType = ReportPointControlType.Conc0);
        }

        protected static List<ReportPointModel> ExtractConcentrationZeroReportPoints(List<ReportPointModel> reportPoints)
        {
            return reportPoints.Where(rp => rp.ControlType == ReportPointControlType.Conc0).Select(rp => rp.Clone()).Distinct().ToList();
        }

        /// <summary>
        /// Returns an empty list if any curve is null. Each curve contributes one point per key
        /// that has an injection type and index and a value for the chosen response. Slope is used
        /// when adjustmentResponseType is Slope, and RelativeResponse otherwise.
        /// </summary>
        public static List<ReportPointModel> ExtractReportPointsFromCurves(IEnumerable<ICurveModel> curves, AdjustmentResponseType adjustmentResponseType, IActiveCurveProvider activeCurveProvider)
        {

            var curvesList = curves.ToList();

            if (curvesList.Any(c => c == null))
            {
                return new List<ReportPointModel>();
            }

            var isSlope = adjustmentResponseType == AdjustmentResponseType.Slope;

            // Computed once across all curves. A single curve with a capture injection turns on
            // capture handling for every curve.
            var anyCaptureInjects = curvesList.Any(c => c.Injections.InjectTypeAndIndexModels.Any(i => i.InjectionType == DataModels.InjectionDataModelType.Capture));
            
            return (
                from cu in curvesList
                let parentCurve = GetActiveOrReferenceCurve(cu, activeCurveProvider, anyCaptureInjects)
                from rpKey in cu.ReportPoints.Keys
                let rp = cu.ReportPoints.GetReportPoint(rpKey)
                let captureInjectionTypeAndIndex = GetCaptureInjectionTypeAndIndex(parentCurve, rp, anyCaptureInjects)
                let relativeResponseOrSlope = isSlope ? rp.Slope : rp.RelativeResponse
                where rpKey.InjectionTypeAndIndexModel != null &&
                      relativeResponseOrSlope.HasValue
                let purpose = ReportPointControlMap.ControlTypeToPurpose(cu.Injections.InjectionControlType(rpKey.InjectionTypeAndIndexModel, rpKey.NamedSubInjection))
                select NewReportPointModel(rp, cu, captureInjectionTypeAndIndex, purpose, relativeResponseOrSlope.Value)).Distinct().ToList();
        }

        /// <summary>
        /// With capture present, a curve that is neither Act nor Ref is swapped for the active
        /// curve from the provider. It falls back to the curve itself when the provider is null or
        /// returns null.
        /// </summary>
        private static ICurveModel GetActiveOrReferenceCurve(ICurveModel cu, IActiveCurveProvider activeCurveProvider, bool anyCaptureInject)
        {
            return anyCaptureInject && cu.CurveOrigin.SensorgramType != SensorgramType.Act && cu.CurveOrigin.SensorgramType != SensorgramType.Ref ? activeCurveProvider?.GetActiveCurve(cu) ?? cu : cu;
        }

        /// <summary>
        /// Returns null when no curve has a capture injection or the point has no injection.
        /// Otherwise it asks the given curve's ligand for the capture injection that precedes this
        /// point's injection.
        /// </summary>
        private static InjectionTypeAndIndexModel GetCaptureInjectionTypeAndIndex(ICurveModel curve, ReportPointDataModel rp, bool anyCaptureInject)
        {
            if(!anyCaptureInject || !rp.HasInjection)
            {
                return null;
            }

            return curve.LigandModel.GetPrecedingCaptureInjectionTypeAndIndex(rp.InjectionModel.InjectionTypeAndIndexModel);
        }

        /// <summary>
        /// XPosition is the cycle number plus the run's offset; for example, cycle 3 of a run with
        /// offset 10 gets 13. A null list is ignored, and a RunId missing from MaxCyclePerRun
        /// throws.
        /// </summary>
        protected void SetXPosition(List<ReportPointModel> reportPoints)
        {
            if (reportPoints == null)
            {
                return;
            }

            reportPoints.ForEach(r => r.XPosition = r.CycleNumber + MaxCyclePerRun[r.RunId]);
        }

        private void FindMaxCyclePerRun()
        {
            MaxCyclePerRun = CalculateAccumulatedNoOfCyclePerRun(AllReportPoints ?? new List<ReportPointModel>());
        }

        /// <summary>
        /// Runs are visited in ascending RunNumber, and each offset is the total before its own run
        /// is added. For example, runs 1, 2 and 3 ending at cycles 10, 7 and 5 give offsets 0, 10
        /// and 17. An empty list gives an empty map.
        /// </summary>
        protected static Dictionary<Guid, int> CalculateAccumulatedNoOfCyclePerRun(List<ReportPointModel> reportPoints)
        {
            var accumulatedNoOfCyclesPerRun = new Dictionary<Guid, int>();
            var acc = 0;

            foreach (var run in reportPoints.Select(r => r.RunNumber).Distinct().OrderBy(r => r))
            {
                // Find all reportpoints for current run.
                var rpsForRun = reportPoints.Where(rp => rp.RunNumber == run).ToList();

                // Find cycle number of last cycle
                var maxCycleForRun = rpsForRun.Select(rp => rp).Max(c => c.CycleNumber);

                // To get RunID.
                var runIdForRun = rpsForRun.Where(rp => rp.CycleNumber == maxCycleForRun).Where(rp => rp.RunNumber == run).Select(rp => rp.RunId).FirstOrDefault();

                // Add accumulated number to dictionary.
                accumulatedNoOfCyclesPerRun.Add(runIdForRun, acc);

                // Accumulate number
                acc = acc + maxCycleForRun;
            }

            return accumulatedNoOfCyclesPerRun;
        }

        /// <summary>
        /// Baseline names count as available here. When the view choice is no longer available, it
        /// falls back to the first available name, or to an empty string when none are left.
        /// </summary>
        public void ControlAndResetReportPointToView()
        {
            var available = FindAvailableSampleReportPoints(true);

            if (SelectedReportPointTypeToView == null)
            {
                // means that it has not been persisted yet, we use the one used for calculation
                SelectedReportPointTypeToView = ReportPointForCalculation;
            }

            if (!available.Contains(SelectedReportPointTypeToView))
            {
                // we reset the property
                SelectedReportPointTypeToView = available.Any() ? available.First() : "";
            }
        }

        public List<string> FindAvailableSampleReportPoints(bool includeBaseline)
        {
            return FindAvailableReportPoints(includeBaseline, SampleReportPoints, ReportPointKeyForCalculation);
        }

        /// <summary>
        /// ControlReportPoints must be assigned, while BlankReportPoints may be null. Each distinct
        /// type is used in turn as the calculation point, and the name lists are appended without
        /// Distinct, so a name can appear more than once.
        /// </summary>
        public List<string> FindAvailableControlReportPoints(bool includeBaseline)
        {
            // Get all reportpoints types without injections. (report points without concentrations)
            var reportPoints = ControlReportPoints.Concat(BlankReportPoints ?? Enumerable.Empty<ReportPointModel>()).ToList();

            var types = reportPoints.Select(r => r.ReportPointType).Distinct().ToList();

            var availableReportPoints = new List<string>();

            types.ForEach(t => availableReportPoints.AddRange(FindAvailableReportPoints(includeBaseline, reportPoints, t)));

            return availableReportPoints;
        }

        /// <summary>
        /// Finds the injection of the calculation point on the first point of that type, then lists
        /// every report point name tied to that injection.
        /// </summary>
        public static List<string> FindAvailableReportPoints(bool includeBaseline, List<ReportPointModel> reportPoints,
            ReportPointDataModelKey reportPointKeyForCalculation)
        {
            var injection = GetActiveInjectionFromReportPoints(reportPoints, reportPointKeyForCalculation);

            return ExtractReportPointsWithInjection(includeBaseline, reportPoints, injection);
        }

        public static List<string> FindAvailableReportPoints(bool includeBaseline, List<ReportPointModel> reportPoints, string reportPointKeyForCalculation)
        {
            var injection = GetActiveInjectionFromReportPoints(reportPoints, reportPointKeyForCalculation);

            return ExtractReportPointsWithInjection(includeBaseline, reportPoints, injection);
        }

        /// <summary>
        /// Keeps non-baseline points, and baseline points too when includeBaseline is set. It then
        /// keeps keys whose injection type and index equal the active injection's and returns each
        /// name once.
        /// </summary>
        private static List<string> ExtractReportPointsWithInjection(bool includeBaseline, List<ReportPointModel> reportPoints, IInjectionModel injection)
        {
            if (reportPoints == null || injection == null)
            {
                return new List<string>();
            }

            // collect only unique keys
            return reportPoints.Select(rp => rp.OriginalReportPointDataModel)
                .Where(rp => rp.IsBaseline == false ||
                             (includeBaseline && rp.IsBaseline))
                .Select(rp => rp.ReportPointDataModelKey)
                .Where(key => key.HasInjection)
                .Where(rp => rp.InjectionTypeAndIndexModel.Equals(injection.InjectionTypeAndIndexModel)).Select(key => key.Name)
                .Distinct()
                .ToList();
        }

        /// <summary>
        /// Returns null when the key is null or no point has its name. The injection is looked up
        /// on that first matching point's curve.
        /// </summary>
        private static IInjectionModel GetActiveInjectionFromReportPoints(IEnumerable<ReportPointModel> reportPoints, ReportPointDataModelKey reportPointKeyForCalculation)
        {
            if (reportPointKeyForCalculation == null)
            {
                return null;
            }

            var activeRp = reportPoints.FirstOrDefault(r => r.ReportPointType.Equals(reportPointKeyForCalculation.Name));

            return activeRp?.CurveModel.ReportPoints.GetInjection(reportPointKeyForCalculation);
        }

        /// <summary>
        /// Same as the key overload, but the key is found by name among the matching curve's keys.
        /// It returns null when that curve has no such key.
        /// </summary>
        private static IInjectionModel GetActiveInjectionFromReportPoints(IEnumerable<ReportPointModel> reportPoints, string reportPointName)
        {
            if (reportPointName == null)
            {
                return null;
            }

            var activeRp = reportPoints.FirstOrDefault(r => r.ReportPointType.Equals(reportPointName));
            var rpKey = activeRp?.CurveModel.ReportPoints.Keys.FirstOrDefault(k => k.Name == reportPointName);

            return rpKey != null ? activeRp.CurveModel.ReportPoints.GetInjection(rpKey) : null;
        }

        /// <summary>
        /// Returns the first available report point in the order specified below
        /// <remarks>EnhancementLevel -> AnalyteBindingLate -> SckBindingLate -> AbaBindingLate -> GeneralBindingLate</remarks>
        /// </summary>
        public static ReportPointDataModelKey FindFirstBindingLateReportPoint(List<ReportPointDataModelKey> reportPointKeys)
        {
            // A name counts as available when some key has it as its ReportPointType. If no name
            // matches, firstAvailableType is null and the second lookup runs with null.
            var firstAvailableType = ReportPointBindingLateSet.FirstOrDefault(t => reportPointKeys.FirstOrDefault(r => r.ReportPointType == t)?.ReportPointType == t);

            return reportPointKeys.FirstOrDefault(r => r.ReportPointType == firstAvailableType);
        }

        /// <summary>
        /// This method can be called when we didn't apply any changes in the Adjusted Editor, but we still go back to the Analysis view screen.
        /// Consequently, the report points (AdjustedResponseIn/AdjustedResponseOut) need to be coherent with the current state of the AdjustedEditor.
        /// For example: MLFS adjustment editor could have been used, modified recieved and consequently the subsequent model will use those values.
        /// If the changes are re-applied without changes, setting the AdjustedResponseOut back to the AdjustedResponseIn will reset the report points.
        /// </summary>
        public void CloseWithoutApplyingChanges()
        {
            // Reloads In from the upstream stage first, then re-applies, so that Out matches this
            // stage's current UseAdjustments.
            AssignLocalReportPoints();
            ApplyAdjustments();
        }
    }
}
