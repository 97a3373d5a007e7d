/*
 * Pairs a primary and a secondary flow cell number, each stored as a short.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.DataEntities
{
    public class FlowCellEntity
    {
        public short PrimaryFlowCell { get; set; }

        public short SecondaryFlowCell { get; set; }
    }
}
