/*
 * Describes one boundary: a group id, a value type and value, a control name, a ranking id and a
 * hit percentage.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot
{
    public class BoundaryEntity
    {
        /// <summary>
        /// Fixed at 10 percent; this class never applies it to PercentHits.
        /// </summary>
        public const int DefaultBindingLevelPercent = 10;
        public string GroupId { get; set; }
        public BoundaryValueTypeDal ValueType { get; set; }
        public double Value { get; set; }
        public string SelectedControl { get; set; }
        public int RankingId { get; set; }
        public int PercentHits { get; set; }
    }
}
