/*
 * One sort key, made of the column source to sort by and whether the order is inverted.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table
{
    public class SortOrderEntity
    {
        public bool Inverted { get; set; }

        public CurveSourceEntity Source { get; set; }
    }
}
