/*
 * Stores one boundary: a group id, a typed numeric value, a selected control name, a ranking id
 * and a hit percentage. DefaultBindingLevelPercent is a const 10, so it is copied into calling
 * code at compile time.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot
{
    public class BoundaryEntity
    {
        public const int DefaultBindingLevelPercent = 10;

        public string GroupId { get; set; }
        public BoundaryValueTypeDal ValueType { get; set; }
        public double Value { get; set; }
        public string SelectedControl { get; set; }
        public int RankingId { get; set; }
        public int PercentHits { get; set; }
    }
}
