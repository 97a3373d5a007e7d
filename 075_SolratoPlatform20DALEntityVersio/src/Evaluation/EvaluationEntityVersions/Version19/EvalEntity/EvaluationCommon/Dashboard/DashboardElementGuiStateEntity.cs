/*
 * Records the display state of one dashboard element, found by its identifier: whether it is
 * visible and the row and column it occupies.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Dashboard
{
    public class DashboardElementGuiStateEntity
    {
        public string Identifier
        {
            get;
            set;
        }

        public bool IsVisible
        {
            get;
            set;
        }

        public int RowIndex
        {
            get;
            set;
        }

        public int ColumnIndex
        {
            get;
            set;
        }
    }
}
