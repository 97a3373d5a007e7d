/*
 * Wraps a persisted dashboard element state entity and forwards every property read and write
 * straight to it, holding no copy. A change made through the model is therefore present at once in
 * the entity that Entity returns.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard
{
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Dashboard;

    public class DashboardElementGuiStateModel
    {
        public DashboardElementGuiStateEntity Entity { get; }

        public DashboardElementGuiStateModel(DashboardElementGuiStateEntity entity)
        {
            this.Entity = entity;
        }

        public string Identifier
        {
            get => Entity.Identifier;
            set => Entity.Identifier = value;
        }

        public bool IsVisible
        {
            get => Entity.IsVisible;
            set => Entity.IsVisible = value;
        }

        public int RowIndex
        {
            get => Entity.RowIndex;
            set => Entity.RowIndex = value;
        }

        public int ColumnIndex
        {
            get => Entity.ColumnIndex;
            set => Entity.ColumnIndex = value;
        }
    }
}
