/*
 * One boundary with group, value type, value, control, ranking id and hit percent.
 * DefaultBindingLevelPercent is a const, so callers compile its value of 10 into their own code.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot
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
