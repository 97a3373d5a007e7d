using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    public class KinCurveAlignment
    {
        private readonly VariableAndResponseInjectionProvider _variableAndResponseInjectionProvider;

        public KinCurveAlignment(ICurveModel curveModel, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
        {
            _variableAndResponseInjectionProvider = variableAndResponseInjectionProvider;
            CurveModel = curveModel;
            // XAlignment must be set before YAlignment and XRangeEnd, since both read it;
            // reordering these calls would use 0.
            XAlignment = GetXAlignment();
            YAlignment = GetYAlignment();
            XRangeStart = GetXRangeStart();
            XRangeEnd = GetXRangeEnd();
        }

        private ICurveModel CurveModel { get; set; }

        // Used for sensorgram sample curves only (kinetics and affinity).
        public float XAlignment { get; private set; }

        // Used for sensorgram sample curves only (kinetics and affinity).
        public double YAlignment { get; private set; }

        // All x-axis values before x = XRangeStart are excluded from sensorgram sample curves (kinetics and affinity).
        public float XRangeStart { get; private set; }

        // All x-axis values after x = XRangeEnd are excluded from sensorgram sample curves (kinetics and affinity).
        public float XRangeEnd { get; private set; }

        private float GetXAlignment()
        {
            return GetXAlignment(_variableAndResponseInjectionProvider, CurveModel);
        }

        public static float GetXAlignment(VariableAndResponseInjectionProvider variableAndResponseInjectionProvider, ICurveModel curveModel)
        {
            // Negated so that adding it to x moves the response injection start to x = 0; a start
            // time of 120 gives -120.
            return (float)-variableAndResponseInjectionProvider.ResponseInjection(curveModel.Injections).StartTime;
        }

        private double GetYAlignment()
        {
            return GetYAlignment(_variableAndResponseInjectionProvider, CurveModel, XAlignment);
        }

        public static double GetYAlignment(VariableAndResponseInjectionProvider variableAndResponseInjectionProvider, ICurveModel curveModel, float xAlignment)
        {
            //Set the response injection curve to align to response
            //Use the report point value right preceding baseline of the response injection curve.
            var responsePrecedingBaseline = variableAndResponseInjectionProvider.AbsoluteResponsePrecedingBaselineReportPointOfSelectedResponseInjection(curveModel.ReportPoints);
            // A preceding baseline report point wins over the sampled fallback.
            if (responsePrecedingBaseline != null)
            {
                return -(double)responsePrecedingBaseline;
            }

            //Without such a report point, the response near 0 sensorgram time is used
            var xyValuesAligned = AlignmentCurveModel.GetAlignedXyValues(curveModel.XyValues, xAlignment, 0);
            // Window of -5 to 5 around the aligned injection start.
            var reportPointLocation = xyValuesAligned.CalculateReportPointLocation(-5, 5);
            if (reportPointLocation == null)
            {//The X values were outside of the bounds of the  given curve, so no y datapoint could be used
                // No usable point leaves the curve vertically unshifted.
                return 0;
            }

            var xLocationValues = xyValuesAligned.CalculateReportPointValues(reportPointLocation);
            if (xLocationValues == null)
            {//This shouldn't have ever been reached, as we know that the reportPointLocation isn't null, but just in case
                return 0;
            }

            // Negated so the sampled response becomes 0 after alignment.
            return -xLocationValues.AbsoluteResponse;
        }

        private static float GetXRangeStart()
        {
            // Fixed start: 60 time units before the aligned response injection start are kept.
            return -60;
        }

        private float GetXRangeEnd()
        {
            var injectionModel = _variableAndResponseInjectionProvider.ResponseInjection(CurveModel.Injections);

            float responseInjectionRangeEnd;
            // The dissociation end is preferred over the stop time, so the dissociation phase
            // stays in range.
            if (injectionModel.DissociationEndTime != null)
            {
                responseInjectionRangeEnd = (float)injectionModel.DissociationEndTime;
            }
            else if (injectionModel.StopTime != null)
            {
                responseInjectionRangeEnd = (float)injectionModel.StopTime;
            }
            else
            {
                // Without either end time nothing is cut at the right side.
                return float.MaxValue;
            }

            //Using a buffer of 10 with a multicolumn injection
            return (responseInjectionRangeEnd + XAlignment) + 10f;
        }

        public XyValues CreateAdjustedXyValues()
        {
            // Aligns first, then trims, so the range bounds are in aligned time.
            return AlignmentCurveModel.GetAlignedXyValues(CurveModel.XyValues, XAlignment, YAlignment).CreateXyValuesFromX(XRangeStart, XRangeEnd);
        }
    }
}
