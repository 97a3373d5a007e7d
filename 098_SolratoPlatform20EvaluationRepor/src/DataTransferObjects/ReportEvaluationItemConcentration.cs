/*
 * Concentration evaluation item that adds no members; its constructor only forwards name, type and
 * GxP flag to the base.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    [DataContract]
    public class ReportEvaluationItemConcentration : ReportEvaluationItemBase
    {
        public ReportEvaluationItemConcentration(string name, string evaluationItemType, bool isGxPPublishedProcedure)
            : base(name, evaluationItemType, isGxPPublishedProcedure)
        {
        }
    }
}
