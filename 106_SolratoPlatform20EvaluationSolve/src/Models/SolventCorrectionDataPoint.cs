/*
 * Holds one solvent correction point: the keys of its report point and of the reference report
 * point, its X/Y position, and whether it is excluded. Point is fixed after construction, while
 * the keys and Excluded can still be set.
 */
using System.Windows;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models
{
    public class SolventCorrectionDataPoint
    {
        public ReportPointDataModelKey ReportPointKey { get; set; }
        public ReportPointDataModelKey ReferenceReportPointKey { get; set; }
        public Point Point { get; private set; }
        public bool Excluded { get; set; }

        internal SolventCorrectionDataPoint(ReportPointDataModelKey reportPointKey,
            ReportPointDataModelKey referenceReportPointKey, Point point)
        {
            ReferenceReportPointKey = referenceReportPointKey;
            ReportPointKey = reportPointKey;
            Point = point;
        }
    }
}
