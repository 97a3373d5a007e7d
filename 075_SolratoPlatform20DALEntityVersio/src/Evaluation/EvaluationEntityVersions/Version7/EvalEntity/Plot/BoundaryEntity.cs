/*
 * Describes one plot boundary: group id, value type and value, selected control, ranking id and
 * percent hits.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.Plot
{
    public class BoundaryEntity
    {
        /// <summary>
        /// A compile-time constant of 10 that no property here is set from, so PercentHits still
        /// starts at 0.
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
