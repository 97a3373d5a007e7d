/*
 * Immutable snapshot of one curve: its key, the report points of the sample and of the reference
 * curve, and its concentration in molar.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels
{
    internal readonly struct CurveDataModel
    {
        public IKey CurveKey { get; }

        public ReportPointsDataModel SampleReportPoints { get; }

        public ReportPointsDataModel ReferenceReportPoints { get; }

        public double ConcentrationInMolar { get; }

        public CurveDataModel(IKey curveKey, ReportPointsDataModel sampleReportPoints, ReportPointsDataModel referenceReportPoints, double concentrationInMolar)
        {
            CurveKey = curveKey;
            SampleReportPoints = sampleReportPoints;
            ReferenceReportPoints = referenceReportPoints;
            ConcentrationInMolar = concentrationInMolar;
        }
    }
}
