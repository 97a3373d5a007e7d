/*
 * One boundary: group id, value type, numeric value, selected control and ranking id.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot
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
