/*
 * Wraps a curve and exposes the result of subtracting reference curves from it. The curve is
 * x-aligned, then zero, one, or the average of two x-aligned reference curves is subtracted,
 * spikes are optionally reduced, and removed ranges are set to NaN. Report points and the ligand
 * model are regenerated from that result, shifted back to the curve's original x start. XyValues
 * applies y alignment and normalization on every read. Injections are wrapped in an aligned model
 * limited to the result's x range. UpdateAfterAlignmentChanged must be called when alignments
 * change to recompute all of this.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    public class SubtractionCurveModel : AggregatingCurveModelBase, IInterpolatedYProvider
    {
        private readonly IReportPointGenerator _reportPointGenerator;
        private readonly IDespiker _despiker;
        private readonly RemoveRangesCurveModel _removeRangesCurveModel;

        private XyValues _subtractedAndXadjustedXyValues;
        private readonly IAlignmentCurveModelFactory _alignmentCurveModelFactory;
        private readonly CurveNormalizationZeroMode _normalizationZeroMode;
        private AlignmentCurveModel _alignmentCurveModelX;
        private LigandModel _ligandModel;
        private ReportPoints _reportPoints;

        public SubtractionCurveModel(ICurveModel curveModel, SubtractionCurveSet subtractionCurveSet, IReportPointGenerator reportPointGenerator, IDespiker despiker,
            AlignmentsModel alignmentsModel, IAlignmentCurveModelFactory alignmentCurveModelFactory, CurveNormalizationZeroMode normalizationZeroMode,
            ICurveRelationships curveRelationships, RemoveRangesCurveModel removeRangesCurveModel)
            : base(curveModel)
        {
            if (curveModel == null)
            {
                throw new ArgumentNullException("curveModel");
            }
            if (subtractionCurveSet == null)
            {
                throw new ArgumentNullException("subtractionCurveSet");
            }
            // Zero reference curves are allowed; in that case the x-aligned curve is used
            // unchanged.
            if (subtractionCurveSet.SubtractionCurves.Count() > 2)
            {
                throw new ArgumentOutOfRangeException("subtractionCurveSet", "Maximum two subtraction curves are handled.");
            }

            AlignmentsModel = alignmentsModel;
            _alignmentCurveModelFactory = alignmentCurveModelFactory;
            _normalizationZeroMode = normalizationZeroMode;

            // Relationships, despiker and remove ranges must all be set before the subtraction
            // below reads them.
            SubtractionCurveRelationships = new SubtractionCurveRelationships(curveModel.CurveKey, curveRelationships);
            SubtractionCurveRelationships.SetSubtractionCurves(subtractionCurveSet);

            _reportPointGenerator = reportPointGenerator ?? throw new ArgumentNullException("reportPointGenerator");
            _despiker = despiker;
            _removeRangesCurveModel = removeRangesCurveModel;

            UpdateXAlignmentAndPerformSubtraction();
            // The constructor requires a result with a start and an end; reading Value throws
            // InvalidOperationException otherwise.
            var xStart = _subtractedAndXadjustedXyValues.XStart.Value;
            var xEnd = _subtractedAndXadjustedXyValues.XEnd.Value; ;
            var injectionXAlignment = AlignmentsModel.GetXAlignment(CurveModel);
            // The inner model works in the curve's own x scale, so the alignment is taken off. For
            // example, an aligned start of 10 with an alignment of 3 gives an inner start of 7.
            var innerInjectionsModel = new InjectionsModel(CurveModel.Injections, this, xStart - injectionXAlignment, xEnd - injectionXAlignment);
            Injections = new AlignedInjectionsModel(innerInjectionsModel, AlignmentsModel, CurveModel, xStart, xEnd);
        }

        /// <summary>
        /// Returns false when the result has no x start or end. The new alignment model and values
        /// are stored even then.
        /// </summary>
        private bool UpdateXAlignmentAndPerformSubtraction()
        {
            _alignmentCurveModelX = _alignmentCurveModelFactory.CreateAlignmentCurveModel((IAlignableCurveModel)CurveModel, AlignmentsModel, CurveAlignmentMode.XOnly);
            PerformCurveSubtraction();
            if (!_subtractedAndXadjustedXyValues.XStart.HasValue || !_subtractedAndXadjustedXyValues.XEnd.HasValue)
            {
                return false;
            }
            return true;
        }

        public void UpdateAfterAlignmentChanged()
        {
            // When the recomputed values have no x range, the injections keep their previous
            // range.
            if (!UpdateXAlignmentAndPerformSubtraction())
            {
                return;
            }
            var xStart = _subtractedAndXadjustedXyValues.XStart.Value;
            var xEnd = _subtractedAndXadjustedXyValues.XEnd.Value; ;
            ((AlignedInjectionsModel)(Injections)).UpdateAfterAlignmentChanged(xStart, xEnd);
        }

        public float XAlignment => AlignmentsModel.GetXAlignment(CurveModel);

        private AlignmentsModel AlignmentsModel { get; }

        public SubtractionCurveRelationships SubtractionCurveRelationships { get; }

        public override LigandModel LigandModel => _ligandModel;

        public override InjectionsModel Injections { get; }

        /// <summary>
        /// Falls back to the underlying curve's points until regeneration has produced some.
        /// </summary>
        public override ReportPoints ReportPoints => _reportPoints ?? CurveModel.ReportPoints;

        /// <summary>
        /// Recomputed on every read from the cached subtraction result, so y alignment changes show
        /// without a full update.
        /// </summary>
        public override XyValues XyValues => AdjustedXyValues;

        private void PerformCurveSubtraction()
        {
            // Removed ranges are applied after subtraction and despiking, so NaN points never take
            // part in either.
            _subtractedAndXadjustedXyValues = RemoveRanges(CalculatedXadjustedSubtractedXyValues());

            var processedData = RegenerateReportPoints(DeAdjustX(_subtractedAndXadjustedXyValues));
            // When the generator returns null, the earlier report points and ligand model are
            // kept. On the first run, ReportPoints falls back and LigandModel stays null.
            if (processedData == null)
            {
                return;
            }

            _reportPoints = new AlignedReportPoints(new ReportPoints(processedData), AlignmentsModel, CurveModel);
            _ligandModel = new LigandModel(CurveModel.LigandModel, _reportPoints);
        }

        /// <summary>
        /// Deadjust X-values, to make these comparable more easily (for instance when used in tooltip)
        /// </summary>
        private XyValues DeAdjustX(XyValues timeAdjustedXyValues)
        {
            //De-adjust X-values, to make these comparable more easily (for instance when used in tooltip)
            if (timeAdjustedXyValues.XValues.Any())
            {
                // Every x is shifted by the same amount so that the first equals the original
                // curve's start, or 0 if it has none. For example, a first x of 12.5 and a start
                // of 10 give a shift of 2.5.
                var newXValues = timeAdjustedXyValues.XValues.ToArray();
                var initialStart = CurveModel.XyValues.XStart.GetValueOrDefault();
                var xDiff = newXValues[0] - initialStart;
                for (int i = 0; i < newXValues.Length; i++)
                {
                    newXValues[i] = newXValues[i] - xDiff;
                }
                return new XyValues(newXValues, timeAdjustedXyValues.YValues.ToArray());
            }
            return timeAdjustedXyValues;
        }

        private XyValues AdjustedXyValues
        {
            get
            {
                if (!AlignmentsModel.IsYNormalizationActive)
                {
                    // The x offset is 0 because the stored values are already x-adjusted; only the
                    // y zero is applied.
                    return AlignmentCurveModel.GetAlignedXyValues(_subtractedAndXadjustedXyValues, 0, AlignmentsModel.GetYAlignmentZero(this));
                }

                return AlignmentCurveModel.GetAlignedXyValues(_subtractedAndXadjustedXyValues, 0, AlignmentsModel.GetYAlignmentZero(this), AlignmentsModel.GetYAlignmentNormalizationZero(this), AlignmentsModel.GetYAlignmentNorm(this), _normalizationZeroMode);
            }
        }

        public double? GetInterpolatedY(double? x)
        {
            if (!x.HasValue)
            {
                return null;
            }
            // Interpolates on the subtracted, x-adjusted values before any y alignment or
            // normalization.
            return _subtractedAndXadjustedXyValues.CalculateInterpolatedY((float)x.Value);
        }

        private XyValues CalculatedXadjustedSubtractedXyValues()
        {
            List<ICurveModel> allSubtractionCurves = SubtractionCurveRelationships.SubtractionCurves.ToList();
            switch (allSubtractionCurves.Count)
            {
                case 0:
                    // With no reference curve there is no subtraction and no despiking.
                    return _alignmentCurveModelX.XyValues;
                case 1:
                    return SubtractAndDespike(XAdjustCurve(allSubtractionCurves[0]));
                case 2:
                    return SubtractAndDespike(XAdjustedAvarage(allSubtractionCurves[0], allSubtractionCurves[1]));
                default:
                    return null;
            }
        }

        private XyValues XAdjustedAvarage(ICurveModel curve0, ICurveModel curve1)
        {
            // Both reference curves are x-aligned first, so the average is taken on comparable x
            // values.
            return XAdjustCurve(curve0).Average(XAdjustCurve(curve1));
        }

        private XyValues XAdjustCurve(ICurveModel subtractionCurve)
        {
            // The alignment model is built directly here, not through the factory. Each curve must
            // implement IAlignableCurveModel, or the cast throws.
            return new AlignmentCurveModel((IAlignableCurveModel)subtractionCurve, AlignmentsModel, CurveAlignmentMode.XOnly).XyValues;
        }

        private XyValues SubtractAndDespike(XyValues valuesToSubtract)
        {
            var reducedSpikes = _alignmentCurveModelX.XyValues.Subtract(valuesToSubtract);
            if (_despiker != null)
            {
                // Spike reduction uses the injections and x alignment of the curve being
                // subtracted from, since the result shares its x values.
                reducedSpikes = _despiker.ReduceInjectionSpikes(reducedSpikes, _alignmentCurveModelX.Injections, AlignmentsModel.GetXAlignment(_alignmentCurveModelX));
            }
            return new XyValues(reducedSpikes.XValues(), reducedSpikes.YValues());
        }

        private ICollection<ReportPointDataModel> RegenerateReportPoints(XyValues subtractedXyValues)
        {
            // Each injection listed by type and index is resolved on the underlying curve, in that
            // order.
            var injections = CurveModel.Injections.InjectTypeAndIndexModels.Select(i => CurveModel.Injections.GetInjectionModel(i)).ToList();
            return _reportPointGenerator.Execute(injections, subtractedXyValues);
        }

        private XyValues RemoveRanges(XyValues xyValues)
        {
            // With nothing to remove, the same instance is returned.
            if (_removeRangesCurveModel.IsEmpty)
            {
                return xyValues;
            }

            var xValues = xyValues.XValues;
            var yValues = xyValues.YValues.ToArray();
            float xAlignment = AlignmentsModel.GetXAlignment(CurveModel);
            RangeListModel ranges = _removeRangesCurveModel.RemovedRanges;
            // Injection ranges are widened only when the option is set. A missing despiker or a
            // null result becomes an empty array.
            var despikerRange = (_removeRangesCurveModel.RemoveRangeAroundInject ? _despiker?.GetDespikerRange(xValues, CurveModel.Injections, xAlignment) : null) ?? new float[0];

            for (int i = 0; i < xyValues.Length; i++)
            {
                var xValue = xValues[i];
                var aligned = xValue + xAlignment;
                // Removed ranges are checked against aligned x, while despiker ranges are matched
                // against raw x by exact equality. Matching points keep their x and get NaN as y,
                // so the length does not change.
                if (ranges.Contains(aligned) || despikerRange.Contains(xValue))
                {
                    yValues[i] = double.NaN;
                }
            }

            return new XyValues(xValues.ToArray(), yValues);
        }
    }
}
