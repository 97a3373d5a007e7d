/*
 * Sensorgram evaluation item with no members of its own; the constructor forwards name, type and
 * GxP flag to the base.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    [DataContract]
    public class ReportEvaluationItemSensorgram : ReportEvaluationItemBase
    {
        public ReportEvaluationItemSensorgram(string name, string evaluationItemType, bool isGxPPublishedProcedure)
            : base(name, evaluationItemType, isGxPPublishedProcedure)
        {
        }
    }
}
