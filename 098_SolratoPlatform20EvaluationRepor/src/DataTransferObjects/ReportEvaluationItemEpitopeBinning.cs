/*
 * Evaluation item for epitope binning that adds no members of its own; the constructor forwards
 * the name, the item type and isGxPPublishedProcedure to ReportEvaluationItemBase.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
   [DataContract]
   public class ReportEvaluationItemEpitopeBinning : ReportEvaluationItemBase
  {
    #region Constructors

    public ReportEvaluationItemEpitopeBinning(string name, string evaluationItemType, bool isGxPPublishedProcedure)
      : base(name, evaluationItemType, isGxPPublishedProcedure)
    {
    }
    #endregion
   }
}
