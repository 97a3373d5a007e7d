/*
 * Holds one boundary: group id, value type, numeric value, selected control, ranking id and hit
 * percentage.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot
{
    public class BoundaryEntity
    {
        /// <summary>
        /// This is a const, so referencing assemblies embed 10 at compile time.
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
