/*
 * One boundary on a plot: the group it belongs to, a value type, a numeric value, a selected
 * control and a ranking id.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot
{
    public class BoundaryEntity
    {
        #region Properties

        public string GroupId { get; set; }

        public BoundaryValueTypeDal ValueType { get; set; }

        public double Value { get; set; }

        public string SelectedControl { get; set; }

        public int RankingId { get; set; }

        #endregion Properties
    }
}
