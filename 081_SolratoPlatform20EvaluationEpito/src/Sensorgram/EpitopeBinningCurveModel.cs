/*
 * Trims an aligned sensorgram curve at a cutoff taken from its first regeneration injection, so
 * that its points, injections and report points stop before regeneration starts. The cutoff is
 * found by RemoveInjectionsAfter and mapped into aligned X by GetXRangeEnd. The first constructor
 * builds aligned injection and report-point models once from that cutoff. The curve data itself is
 * recomputed and truncated on each read of XyValues.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.BelbeZo.Statistics;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram
{
    public class EpitopeBinningCurveModel : AlignmentCurveModel
    {
        private InjectionsModel _injectionsModel;
        private ReportPoints _reportPoints;

        /// <summary>
        /// Both cached models are built here from the cutoff, so the Injections and ReportPoints
        /// overrides return the trimmed versions for this instance.
        /// </summary>
        public EpitopeBinningCurveModel(IAlignableCurveModel curveModel, AlignmentsModel alignmentsModel)
            : base(curveModel, alignmentsModel)
        {
            UpdateInjectionsAndReportPoints();
        }

        private void UpdateInjectionsAndReportPoints()
        {
            float xRangeEnd = GetXRangeEnd();
            // ValidXStart returns XAlignment, so the first bound evaluates to zero and the end
            // bound is the cutoff shifted back out of aligned X.
            var injectionsModel = new InjectionsModel(CurveModel.Injections, ValidXStart - XAlignment, xRangeEnd - XAlignment);
            _injectionsModel = new AlignedInjectionsModel(injectionsModel, AlignmentsModel, CurveModel, ValidXStart, xRangeEnd);
            var reportPoints = new ReportPoints(ReportPointsOfInterest(CurveModel));
            _reportPoints = new AlignedReportPoints(reportPoints, AlignmentsModel, CurveModel);
        }

        public EpitopeBinningCurveModel(IAlignableCurveModel curveModel, AlignmentsModel alignmentsModel, CurveAlignmentMode curveAlignmentMode)
            : base(curveModel, alignmentsModel, curveAlignmentMode)
        {
            // This reads the base class's Injections, not the override below. No report points are
            // cached here, so ReportPoints falls back to CurveModel.ReportPoints.
            _injectionsModel = base.Injections;
        }

        /// <summary>
        /// Keeps only report points whose time is strictly before the cutoff, for example cutoff
        /// 115 drops a point at 116. With no regeneration injection, every report point is
        /// returned.
        /// </summary>
        public static ICollection<ReportPointDataModel> ReportPointsOfInterest(ICurveModel curveModel)
        {
            var removeBeforeTime = RemoveInjectionsAfter(curveModel);
            IEnumerable<ReportPointDataModelKey> keys = curveModel.ReportPoints.Keys;
            if (removeBeforeTime.HasValue)
            {
                keys = keys.Where(k => curveModel.ReportPoints.Time(k) < removeBeforeTime);
            }
            return keys.Select(k => curveModel.ReportPoints.GetReportPoint(k)).ToList();
        }


        public override InjectionsModel Injections
        {
            // Falls back to the unaligned curve's injections while nothing has been cached.
            get{ return _injectionsModel ?? CurveModel.Injections; }
        }

        private float ValidXStart
        {
            get
            {
                return XAlignment;
            }
        }

        public override XyValues XyValues
        {
            get { return CreateXyValues(); }
        }

        public override ReportPoints ReportPoints
        {
            get
            {
                return _reportPoints ?? CurveModel.ReportPoints;
            }
        }

        /// <summary>
        /// Returns an empty series when the base data has no XStart, or when the cutoff is not
        /// after XStart. Otherwise it cuts from XStart to the aligned cutoff.
        /// </summary>
        private XyValues CreateXyValues()
        {
            XyValues xyValues = base.XyValues;
            if (!xyValues.XStart.HasValue)
            {
                return new XyValues(new float[0], new double[0]);
            }
            float xRangeEnd = GetXRangeEnd();

            if (xRangeEnd > xyValues.XStart.Value)
            {
                return xyValues.CreateXyValuesFromX(xyValues.XStart.Value, xRangeEnd);
            }
            return new XyValues(new float[0], new double[0]);
        }

        /// <summary>
        /// Looks up regeneration injection index 0. A regeneration starting at 120 gives 115. A
        /// missing or empty injection gives null.
        /// </summary>
        public static float? RemoveInjectionsAfter(ICurveModel curveModel)
        {
            var injection = curveModel.Injections.GetInjectionModel(new InjectionTypeAndIndexModel(InjectionDataModelType.Regeneration, 0));
            return injection != null && !injection.IsEmpty ? (float)injection.StartTime - 5f : null;
        }

        private float GetXRangeEnd()
        {
            var validXRange = RemoveInjectionsAfter(CurveModel);
            // float.MaxValue leaves the data untruncated when there is no cutoff.
            return validXRange != null ? AlignXData(validXRange.Value) : float.MaxValue;
        }
    }
}
