// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.Plot
{
    /// <summary>
    /// One boundary: group id, value type and value, selected control, ranking id and a hit
    /// percentage.
    /// </summary>
    public class BoundaryEntity
    {
        /// <summary>
        /// Because this is a const, callers compile its value in, and it is never stored with
        /// instances.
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
