/*
 * Describes one boundary entry of a plot, tied to a group id and optionally to a ranking.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot
{
    public class BoundaryEntity
    {
        /// <summary>
        /// This is a compile-time constant, so code in other assemblies embeds its value when it is
        /// built.
        /// </summary>
        public const int DefaultBindingLevelPercent = 10;

        public string GroupId { get; set; }
        public BoundaryValueTypeDal ValueType { get; set; }
        public double Value { get; set; }
        public string SelectedControl { get; set; }
        //ranking boundary
        public int RankingId { get; set; }
        public int PercentHits { get; set; }
    }
}
