/*
 * One boundary: a group id, the kind of value, the numeric value, a selected control string and an
 * integer ranking id.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot
{
    public class BoundaryEntity
    {
        public string GroupId { get; set; }

        public BoundaryValueTypeDal ValueType { get; set; }

        public double Value { get; set; }

        public string SelectedControl { get; set; }

        public int RankingId { get; set; }
    }
}
