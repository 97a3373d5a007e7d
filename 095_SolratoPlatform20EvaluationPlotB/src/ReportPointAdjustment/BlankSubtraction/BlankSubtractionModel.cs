/*
 * Subtracts blank-well responses from sample and control report points in an adjustment step that
 * takes its input from a previous adjusted model. Create passes the previous step's values to the
 * base, copies the blank points and collects the positive and negative controls. It then builds
 * the table model and runs ApplyAdjustments. For each table row, the selected blank points are
 * found by matching settings and grouped by run and step purpose. Each target point's
 * AdjustedResponseOut becomes its AdjustedResponseIn minus a blank value chosen by the row's
 * subtraction type. The SelectedRow properties give before and after views for display, and
 * reading an after view writes AdjustedResponseOut on the points it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction
{
    /// <summary>
    /// Each row of TableModel carries a SelectedBlank item and a SelectedSubtractionType. Together
    /// they decide which points count as blanks and how the blank value for a target is computed.
    /// </summary>
    public class BlankSubtractionModel : AdjustedModelBase
    {
        public BlankSubtractionTableModel TableModel { get; private set; }

        /// <summary>
        /// Stored as an int and copied to and from the entity unchanged; the default reset sets it
        /// to 0.
        /// </summary>
        public int SelectedBlankSampleName { get; set; }

        /// <summary>
        /// Set once from the isFeatureAvailable argument of Create.
        /// </summary>
        public bool AdjustmentFeatureAvailable { get; private set; }

        /// <summary>
        /// previousModel must not be null, because Initialize calls AllAdjustedValues and
        /// FilteredAdjustedValues on it straight away. createNew decides whether the entity's
        /// calculation key is overwritten.
        /// </summary>
        public static BlankSubtractionModel Create(IAdjustedDataProvider previousModel, BlankSubtractionEntity entity, ReportPointDataModelKey reportPointForCalculation, bool createNew,
            MarkerModel markerModel, bool isFeatureAvailable)
        {
            var result = new BlankSubtractionModel();
            result.Initialize(previousModel, entity, reportPointForCalculation, createNew, markerModel, isFeatureAvailable);

            return result;
        }

        protected void Initialize(IAdjustedDataProvider previousModel, BlankSubtractionEntity entity, ReportPointDataModelKey reportPointForCalculation, bool createNew,
            MarkerModel markerModel, bool isFeatureAvailable)
        {
            SetupAdjustedModelBase(entity, previousModel, markerModel, previousModel.AllAdjustedValues(), previousModel.FilteredAdjustedValues(), reportPointForCalculation);

            AdjustmentFeatureAvailable = isFeatureAvailable;

            // Must follow the base setup, since BlankSetup uses the ReportPointForCalculation and
            // PreviousModel values handed to the base just above.
            BlankSetup(entity, createNew);
        }


        private void BlankSetup(BlankSubtractionEntity entity, bool createNew)
        {
            Entity = entity;

            // For a new entity, the calculation key is written into it before
            // AssignLocalReportPoints calls ReadFromEntity. The view selection read back is
            // therefore this key rather than whatever the entity held before.
            if (createNew
            )
            {
                {
                    ((BlankSubtractionEntity)Entity).ReportPointForCalculation = ReportPointForCalculation;
                }
            }

            // The order matters: ApplyAdjustments iterates the table model and point lists that
            // AssignLocalReportPoints builds.
            AssignLocalReportPoints();
            ApplyAdjustments();
        }

        public sealed override void AssignLocalReportPoints()
        {
            base.AssignLocalReportPoints();
            // Blank points are taken as Clone() copies of the previous model's blanks, not as its
            // instances.
            AssignBlankReportPoints(PreviousModel.BlankReportPoints.Select(r => r.Clone()).ToList());
            // ControlReportPoints holds the positive controls first, with the negative controls
            // appended on the next line. The view properties split them again by ControlType.
            AssignControlReportPoints(ExtractControlReportPoints(AllReportPoints, ReportPointControlType.PositiveControl));
            ControlReportPoints.AddRange(ExtractControlReportPoints(AllReportPoints, ReportPointControlType.NegativeControl));

            // Created only after the sample and blank lists are assigned, because the table model
            // takes both. ReadFromEntity must come after, since it calls
            // TableModel.ReadFromEntity.
            TableModel = new BlankSubtractionTableModel(((BlankSubtractionEntity)Entity).BlankSubtractionTableEntity, SampleReportPoints, BlankReportPoints);
            ReadFromEntity();
        }

        /// <summary>
        /// Returns the selected row's points of the viewed type whose ControlType is Sample or
        /// Blank, with the row's selected blank points removed, ordered by run. Returns an empty
        /// list when no row is selected.
        /// </summary>
        public List<ReportPointModel> SampleReportPointsBeforeForSelectedRow
        {
            get
            {
                if (TableModel.SelectedRow == null)
                {
                    return new List<ReportPointModel>();
                }

                var row = TableModel.SelectedRow;
                var blanksBefore = BlankReportPointsBeforeForSelectedRow;
                return ExtractReportPointsWithoutSelectedBlanks(SampleReportPoints, blanksBefore, row, SelectedReportPointTypeToView).Where(r =>
                        r.ControlType == ReportPointControlType.Sample || r.ControlType == ReportPointControlType.Blank)
                    .OrderBy(r => r.RunNumber).ToList();
            }
        }

        /// <summary>
        /// Runs the subtraction on a fresh list from SampleReportPointsBeforeForSelectedRow.
        /// Reading this property therefore writes AdjustedResponseOut on those point objects, and
        /// it returns that same list.
        /// </summary>
        public List<ReportPointModel> SampleReportPointsAfterForSelectedRow
        {
            get
            {
                if (TableModel.SelectedRow == null)
                {
                    return new List<ReportPointModel>();
                }

                var row = TableModel.SelectedRow;
                var sampleReportPoints = SampleReportPointsBeforeForSelectedRow;

                PerformBlankSubtractionForReportPoints(row, sampleReportPoints);
                return sampleReportPoints;
            }
        }

        /// <summary>
        /// Positive controls of the selected row and viewed type. Unlike the sample view, selected
        /// blanks are not removed from this list.
        /// </summary>
        public List<ReportPointModel> PositiveControlReportPointsBeforeForSelectedRow
        {
            get
            {
                if (TableModel.SelectedRow == null)
                {
                    return new List<ReportPointModel>();
                }

                var row = TableModel.SelectedRow;
                return ExtractReportPointsForRowAndType(ControlReportPoints.Where(r => r.ControlType.Equals(ReportPointControlType.PositiveControl)), row, SelectedReportPointTypeToView)
                    .OrderBy(r => r.RunNumber)
                    .ToList();
            }
        }

        public List<ReportPointModel> PositiveControlReportPointsAfterForSelectedRow
        {
            get
            {
                if (TableModel.SelectedRow == null)
                {
                    return new List<ReportPointModel>();
                }

                var row = TableModel.SelectedRow;
                var posControlReportPointsBefore = PositiveControlReportPointsBeforeForSelectedRow;

                PerformBlankSubtractionForReportPoints(row, posControlReportPointsBefore);
                return posControlReportPointsBefore;
            }
        }

        /// <summary>
        /// Keeps the negative-control points of the selected row, minus the selected blank points,
        /// ordered by run.
        /// </summary>
        public List<ReportPointModel> PassiveControlReportPointsBeforeForSelectedRow
        {
            get
            {
                if (TableModel.SelectedRow == null)
                {
                    return new List<ReportPointModel>();
                }

                var row = TableModel.SelectedRow;
                var blanksBefore = BlankReportPointsBeforeForSelectedRow;
                return ExtractReportPointsWithoutSelectedBlanks(ControlReportPoints.Where(r =>
                            r.ControlType.Equals(ReportPointControlType.NegativeControl) ||
                            r.ControlType.Equals(ReportPointControlType.NegativeControl)),
                        blanksBefore,
                        row,
                        SelectedReportPointTypeToView)
                    .OrderBy(r => r.RunNumber)
                    .ToList();
            }
        }

        /// <summary>
        /// Follows the same pattern as the other after views: the before list is subtracted in
        /// place and returned.
        /// </summary>
        public List<ReportPointModel> PassiveControlReportPointsAfterForSelectedRow
        {
            get
            {
                if (TableModel.SelectedRow == null)
                {
                    return new List<ReportPointModel>();
                }

                var row = TableModel.SelectedRow;
                var passControlReportPointsBefore = PassiveControlReportPointsBeforeForSelectedRow;

                PerformBlankSubtractionForReportPoints(row, passControlReportPointsBefore);
                return passControlReportPointsBefore;
            }
        }

        /// <summary>
        /// Gives the selected row's blank points for the viewed type, whether they are included or
        /// not. ExtractBlankReportPointsForCalculation narrows this to the included ones.
        /// </summary>
        public List<ReportPointModel> BlankReportPointsBeforeForSelectedRow
        {
            get
            {
                if (TableModel.SelectedRow == null)
                {
                    return new List<ReportPointModel>();
                }

                return ExtractBlankReportPointsBeforeForRow(TableModel.SelectedRow, SelectedReportPointTypeToView)
                    .OrderBy(r => r.RunNumber)
                    .ToList();
            }
        }

        /// <summary>
        /// Blanks pass through the same subtraction as other points. A point equal to one of the
        /// included blanks gets 0, while an excluded blank receives a subtracted value.
        /// </summary>
        public List<ReportPointModel> BlankReportPointsAfterForSelectedRow
        {
            get
            {
                if (TableModel.SelectedRow == null)
                {
                    return new List<ReportPointModel>();
                }

                var row = TableModel.SelectedRow;
                var blanksBefore = BlankReportPointsBeforeForSelectedRow;

                PerformBlankSubtractionForReportPoints(row, blanksBefore);
                return blanksBefore;
            }
        }

        /// <summary>
        /// Returns an empty list when the row or its SelectedBlank is null. Otherwise it narrows
        /// the row's blank points of the given type to those matching the selected blank item.
        /// </summary>
        private List<ReportPointModel> ExtractBlankReportPointsBeforeForRow(BlankSubtractionTableRowModel row, string reportPointType)
        {
            if (row?.SelectedBlank == null)
            {
                return new List<ReportPointModel>();
            }

            var reportPoints = ExtractReportPointsForRowAndType(BlankReportPoints, row, reportPointType);
            return FindReportPointsWithSameSettings(reportPoints, row.SelectedBlank);
        }

        /// <summary>
        /// A selected item of control type Blank matches any point whose concentration equals 0,
        /// whatever its solution or control type. Any other item must match solution, control type
        /// and concentration.
        /// </summary>
        private static List<ReportPointModel> FindReportPointsWithSameSettings(IEnumerable<ReportPointModel> reportPoints, ListItemControlType type)
        {
            if (type.ControlType == ReportPointControlType.Blank)
            {
                return reportPoints.Where(r => ListItemControlType.EqualsConcentration(r.Concentration, 0f, true)).ToList();
            }

            return reportPoints.Where(r => r.Solution == type.Solution &&
                                           r.ControlType == type.ControlType &&
                                           ListItemControlType.EqualsConcentration(r.Concentration, type.Concentration, true)).ToList();
        }


        /// <summary>
        /// Sample points after subtraction for the selected row, computed from SampleReportPoints
        /// directly rather than through the before view.
        /// </summary>
        public List<ReportPointModel> SampleReportPointsAfter
        {
            get
            {
                if (TableModel.SelectedRow == null)
                {
                    return new List<ReportPointModel>();
                }

                return ExtractSampleReportPointsAfterForRow(TableModel.SelectedRow, SelectedReportPointTypeToView).OrderBy(r => r.RunNumber).ToList();
            }
        }


        /// <summary>
        /// Reading this runs the subtraction for the selected row, so it also updates
        /// AdjustedResponseOut. It is false when no row is selected or no sample point remains.
        /// </summary>
        public override bool AdjustmentPossible => SampleReportPointsAfter.Any();

        /// <summary>
        /// The blanks here are the row's selected blanks, whether included or not. They are removed
        /// from the targets before subtraction.
        /// </summary>
        private IEnumerable<ReportPointModel> ExtractSampleReportPointsAfterForRow(BlankSubtractionTableRowModel row, string reportPointType)
        {
            var blanksBefore = ExtractBlankReportPointsBeforeForRow(row, reportPointType);
            var reportPoints = ExtractReportPointsWithoutSelectedBlanks(SampleReportPoints, blanksBefore, row, reportPointType);
            PerformBlankSubtractionForReportPoints(row, reportPoints);
            return reportPoints;
        }

        /// <summary>
        /// The blank list always comes from TableModel.SelectedRow through
        /// ExtractBlankReportPointsForCalculation; only the subtraction type is taken from the row
        /// argument.
        /// </summary>
        private void PerformBlankSubtractionForReportPoints(BlankSubtractionTableRowModel row, IReadOnlyCollection<ReportPointModel> reportPoints)
        {
            var blankReportPoints = ExtractBlankReportPointsForCalculation();
            PerformBlankSubtractionForReportPointsPerRun(reportPoints, blankReportPoints, row.SelectedSubtractionType);
        }

        /// <summary>
        /// Gives the included blanks of the selected row for the viewed type, ordered by run, or an
        /// empty list when no row is selected.
        /// </summary>
        public List<ReportPointModel> ExtractBlankReportPointsForCalculation()
        {
            if (TableModel.SelectedRow == null)
            {
                return new List<ReportPointModel>();
            }

            return ExtractBlankReportPointsBeforeForRow(TableModel.SelectedRow, SelectedReportPointTypeToView).Where(b => b.Included)
                .OrderBy(r => r.RunNumber)
                .ToList();
        }

        /// <summary>
        /// Distinct runs first; Except with ReportPointModelEqualityComparer then drops any point
        /// equal to a blank under that comparer and yields each remaining point once.
        /// </summary>
        private static List<ReportPointModel> ExtractReportPointsWithoutSelectedBlanks(IEnumerable<ReportPointModel> reportPoints, IEnumerable<ReportPointModel> blanks,
            BlankSubtractionTableRowModel row, string reportPointType)
        {
            return ExtractReportPointsForRowAndType(reportPoints, row, reportPointType).Distinct().ToList().Except(blanks, new ReportPointModelEqualityComparer()).ToList();
        }

        /// <summary>
        /// Only runs that are keys of MaxCyclePerRun are processed; points of other runs keep their
        /// AdjustedResponseOut. Within a run, targets are grouped by the AnalysisStepPurpose of
        /// their curve origin. Each group is matched only with blanks from the same run whose
        /// StepPurpose is that value.
        /// </summary>
        private void PerformBlankSubtractionForReportPointsPerRun(IReadOnlyCollection<ReportPointModel> sampleReportPoints, IReadOnlyCollection<ReportPointModel> blankReportPoints,
            BlankSubtractionType selectedSubtractionType)
        {
            MaxCyclePerRun.Keys.ToList().ForEach(runId =>
            {
                var sampleReportPointsInRun = sampleReportPoints.Where(r => r.RunId == runId).ToList();
                sampleReportPointsInRun.Select(r => r.CurveModel.CurveOrigin.AnalysisStepPurpose).Distinct().ToList().ForEach(stepPurpose =>
                {
                    PerformBlankSubtractionForReportPoints(sampleReportPointsInRun.Where(r => r.StepPurpose == stepPurpose).ToList(),
                        blankReportPoints.Where(r => r.RunId == runId && r.StepPurpose == stepPurpose).ToList(), selectedSubtractionType);
                });
            });
        }

        private static void PerformBlankSubtractionForReportPoints(List<ReportPointModel> sampleReportPoints, List<ReportPointModel> blankReportPoints,
            BlankSubtractionType selectedSubtractionType)
        {
            // With no targets there is nothing to set.
            if (sampleReportPoints == null || sampleReportPoints.Count <= 0)
            {
                return;
            }

            // When there are targets but no blanks for this run and step, every target gets NaN.
            if (blankReportPoints == null || blankReportPoints.Count <= 0)
            {
                sampleReportPoints.ForEach(r => r.AdjustedResponseOut = double.NaN);
                return;
            }

            // The blank finders below depend on this order, scanning for the last blank at or
            // before a cycle and the first at or after it. Since each call covers a single run,
            // this amounts to cycle order.
            var blanks = blankReportPoints.Where(b => b.Included).OrderBy(r => r.RunNumber).ThenBy(b => b.CycleNumber).ToList();

            // When blanks exist but none is included, targets keep their previous
            // AdjustedResponseOut, unlike the NaN case above.
            if (!blanks.Any())
            {
                return;
            }

            // A subtraction type not listed here leaves all targets unchanged.
            switch (selectedSubtractionType)
            {
                case BlankSubtractionType.AverageNearest:
                    CalculateBlankSubtraction(sampleReportPoints, blanks, BlankValForAverageNearest);
                    break;

                case BlankSubtractionType.Following:
                    CalculateBlankSubtraction(sampleReportPoints, blanks, BlankValForFollowing);
                    break;

                case BlankSubtractionType.Nearest:
                    CalculateBlankSubtraction(sampleReportPoints, blanks, BlankValForNearest);
                    break;

                case BlankSubtractionType.Preceding:
                    CalculateBlankSubtraction(sampleReportPoints, blanks, BlankValForPreceding);
                    break;
            }
        }

        /// <summary>
        /// A target equal to one of the blanks gets 0; every other target gets AdjustedResponseIn
        /// minus the chosen blank value. Example: blanks at cycles 2 and 8 with values 10 and 14,
        /// and a target at cycle 5 with 50. AverageNearest gives 50 - (10 + 14) / 2 = 38.
        /// </summary>
        private static void CalculateBlankSubtraction(List<ReportPointModel> reportPoints, List<ReportPointModel> blankReportPoints,
            Func<List<ReportPointModel>, ReportPointModel, double> blankValCalculation)
        {
            foreach (var r in reportPoints)
            {
                r.AdjustedResponseOut = blankReportPoints.Any(b => b.Equals(r)) ? 0 : r.AdjustedResponseIn - blankValCalculation(blankReportPoints, r);
            }
        }

        /// <summary>
        /// Before the first blank, both finders resolve to the first blank; after the last blank,
        /// both resolve to the last. In either case the mean is that single blank's value.
        /// </summary>
        private static double BlankValForAverageNearest(List<ReportPointModel> blankReportPoints, ReportPointModel reportPoint)
        {
            return (PreceedingBlank(reportPoint, blankReportPoints).AdjustedResponseIn + FollowingBlank(reportPoint, blankReportPoints).AdjustedResponseIn) / 2.0;
        }

        private static double BlankValForPreceding(List<ReportPointModel> blankReportPoints, ReportPointModel reportPoint)
        {
            return PreceedingBlank(reportPoint, blankReportPoints).AdjustedResponseIn;
        }

        private static double BlankValForFollowing(List<ReportPointModel> blankReportPoints, ReportPointModel reportPoint)
        {
            return FollowingBlank(reportPoint, blankReportPoints).AdjustedResponseIn;
        }

        /// <summary>
        /// A tie in cycle distance goes to the preceding blank. Example: with blanks at cycles 2
        /// and 8, a target at cycle 5 (distance 3 to each) uses the cycle 2 blank. At cycle 6 the
        /// cycle 8 blank wins, since 2 &lt; 4.
        /// </summary>
        private static double BlankValForNearest(List<ReportPointModel> blankReportPoints, ReportPointModel reportPoint)
        {
            var preBlank = PreceedingBlank(reportPoint, blankReportPoints);
            var follBlank = FollowingBlank(reportPoint, blankReportPoints);
            var distPre = Math.Abs(reportPoint.CycleNumber - preBlank.CycleNumber);
            var distFoll = Math.Abs(reportPoint.CycleNumber - follBlank.CycleNumber);

            return distFoll < distPre ? follBlank.AdjustedResponseIn : preBlank.AdjustedResponseIn;
        }

        /// <summary>
        /// Returns the last blank at or before the target's cycle, else the first blank; a single
        /// blank is returned regardless of cycles. Callers pass a non-empty list, so First does not
        /// throw here.
        /// </summary>
        private static ReportPointModel PreceedingBlank(ReportPointModel sampleReportPoint, IEnumerable<ReportPointModel> blankReportPoints)
        {
            var reportPointModels = blankReportPoints as ReportPointModel[] ?? blankReportPoints.ToArray();

            if (reportPointModels.Count() == 1)
            {
                return reportPointModels.First();
            }

            return reportPointModels.LastOrDefault(b => b.CycleNumber <= sampleReportPoint.CycleNumber) ?? reportPointModels.First();
        }

        /// <summary>
        /// Returns the first blank at or after the target's cycle, else the last blank, mirroring
        /// PreceedingBlank.
        /// </summary>
        private static ReportPointModel FollowingBlank(ReportPointModel sampleReportPoint, IEnumerable<ReportPointModel> blankReportPoints)
        {
            var reportPointModels = blankReportPoints as ReportPointModel[] ?? blankReportPoints.ToArray();

            if (reportPointModels.Count() == 1)
            {
                return reportPointModels.First();
            }

            return reportPointModels.FirstOrDefault(b => b.CycleNumber >= sampleReportPoint.CycleNumber) ?? reportPointModels.Last();
        }

        /// <summary>
        /// The entity is written before UseAdjustments is checked, so the settings are stored even
        /// when subtraction is off.
        /// </summary>
        public sealed override void ApplyAdjustments()
        {
            base.ApplyAdjustments();
            WriteToEntity();

            if (!UseAdjustments)
            {
                return;
            }

            // Each row works on new lists of the full and filtered points, once for every type
            // from FindAvailableControlReportPoints(true). Unlike the view properties, blanks are
            // not removed from the targets here, so a target equal to an included blank is set to
            // 0.
            foreach (var row in TableModel.Items)
            {
                var allReportPoints = AllReportPoints.ToList();
                var filteredReportPoints = FilteredReportPoints.ToList();
                foreach (var reportPointType in FindAvailableControlReportPoints(true))
                {
                    var blanks = ExtractBlankReportPointsBeforeForRow(row, reportPointType);
                    PerformBlankSubtractionForReportPointsPerRun(ExtractReportPointsForRowAndType(allReportPoints, row, reportPointType), blanks, row.SelectedSubtractionType);
                    PerformBlankSubtractionForReportPointsPerRun(ExtractReportPointsForRowAndType(filteredReportPoints, row, reportPointType), blanks, row.SelectedSubtractionType);
                }
            }
        }

        /// <summary>
        /// Returns false while AdjustmentActive is false. Otherwise it gathers each row's selected
        /// blank points for every report point type present in that row. It then reports whether
        /// any given curve model equals the curve of one of those blanks.
        /// </summary>
        public override bool IsAnyCurveUsedAsControl(List<ICurveModel> curveModels)
        {
            if (!AdjustmentActive)
            {
                return false;
            }

            var controlReportPoints = new List<ReportPointModel>();
            foreach (var row in TableModel.Items)
            {
                foreach (var reportPointType in ExtractReportPointsForRow(AllReportPoints, row).Select(r => r.ReportPointType).Distinct())
                {
                    controlReportPoints.AddRange(ExtractBlankReportPointsBeforeForRow(row, reportPointType));
                }
            }

            return curveModels.Any(curveModel => controlReportPoints.Any(r => r.CurveModel.Equals(curveModel)));
        }

        /// <summary>
        /// Mirrors ReadFromEntity: the base fields, then the table, then this model's two values.
        /// </summary>
        public override void WriteToEntity()
        {
            base.WriteToEntity();
            TableModel.WriteToEntity();

            ((BlankSubtractionEntity)Entity).SelectedBlankSampleName = SelectedBlankSampleName;
            ((BlankSubtractionEntity)Entity).ReportPointForCalculation = SelectedReportPointTypeToView;
        }

        /// <summary>
        /// SelectedReportPointTypeToView is read from the entity's ReportPointForCalculation, the
        /// field BlankSetup fills for a new entity.
        /// </summary>
        public override void ReadFromEntity()
        {
            base.ReadFromEntity();
            TableModel.ReadFromEntity();

            SelectedBlankSampleName = ((BlankSubtractionEntity)Entity).SelectedBlankSampleName;
            SelectedReportPointTypeToView = ((BlankSubtractionEntity)Entity).ReportPointForCalculation;
        }

        /// <summary>
        /// Builds a fresh entity with default values and attaches a default table entity.
        /// </summary>
        public static BlankSubtractionEntity CreateDefaultEntity()
        {
            var result = new BlankSubtractionEntity();
            ResetEntityToDefaultValues(result);

            result.BlankSubtractionTableEntity = BlankSubtractionTableModel.CreateDefaultEntity();
            return result;
        }

        /// <summary>
        /// Resets this model's entity and the table's entity; this method does not change
        /// SelectedBlankSampleName or SelectedReportPointTypeToView themselves.
        /// </summary>
        public override void ResetEntityToDefaultValues()
        {
            ResetEntityToDefaultValues(Entity);
            TableModel.ResetEntityToDefaultValues();
        }

        /// <summary>
        /// Any entity that is not a BlankSubtractionEntity, null included, is left untouched.
        /// </summary>
        public static void ResetEntityToDefaultValues(AdjustedModelBaseEntity entity)
        {
            if (!(entity is BlankSubtractionEntity blSubEntity))
            {
                return;
            }

            blSubEntity.UseAdjustments = false;
            blSubEntity.SelectedBlankSampleName = 0;
            blSubEntity.ReportPointForCalculation = "";
        }
    }
}
