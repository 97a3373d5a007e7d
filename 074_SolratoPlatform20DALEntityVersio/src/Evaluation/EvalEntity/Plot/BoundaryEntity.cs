/*
 * Describes one plot boundary: group, value type and value, selected control, ranking id and hit
 * percentage.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot
{
    public class BoundaryEntity
    {
        /// <summary>
        /// The 10 in this const is copied into calling code at build time. PercentHits does not
        /// start from it.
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
