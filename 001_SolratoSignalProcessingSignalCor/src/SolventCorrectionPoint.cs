namespace Solrato.SignalProcessing.SignalCorrection.SolventCorrection
{
    /// <summary>
    /// One point of a solvent correction curve with the raw readings around its report points:
    /// baseline and solvent report point of the curve and of its reference curve.
    /// </summary>
    public class SolventCorrectionPoint
    {
        public SolventCorrectionPoint(float x, double y, bool markedAsOutlier, double[] baselineReportPointData, double[] scReportPointData,
            double[] referenceBaselineReportPointData, double[] referenceSCReportPointData)
        {
            X = x;
            Y = y;
            MarkedAsOutlier = markedAsOutlier;
            BaselineReportPointData = baselineReportPointData;
            SCReportPointData = scReportPointData;
            ReferenceBaselineReportPointData = referenceBaselineReportPointData;
            ReferenceSCReportPointData = referenceSCReportPointData;
        }

        public float X { get; }
        public double Y { get; }
        public bool MarkedAsOutlier { get; }
        public double[] BaselineReportPointData { get; }
        public double[] SCReportPointData { get; }
        public double[] ReferenceBaselineReportPointData { get; }
        public double[] ReferenceSCReportPointData { get; }
    }
}
