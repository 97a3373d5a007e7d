/*
 * Copies the four dashboard element GUI state fields (identifier, visibility, row index and column
 * index) between the persisted entity and the template model. Each direction creates a new object.
 * No value is checked or converted, and a null argument fails with a NullReferenceException at the
 * first property read.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Dashboard;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard.Template
{
    public static class DashboardElementGuiStateTemplateMapper
    {
        public static DashboardElementGuiStateTemplateModel MapToModel(DashboardElementGuiStateEntity entity)
        {
            var model = new DashboardElementGuiStateTemplateModel
            {
                Identifier = entity.Identifier,
                IsVisible = entity.IsVisible,
                RowIndex = entity.RowIndex,
                ColumnIndex = entity.ColumnIndex
            };
            return model;
        }

        public static DashboardElementGuiStateEntity MapToEntity(DashboardElementGuiStateTemplateModel model)
        {
            var entity = new DashboardElementGuiStateEntity
            {
                Identifier = model.Identifier,
                IsVisible = model.IsVisible,
                RowIndex = model.RowIndex,
                ColumnIndex = model.ColumnIndex
            };
            return entity;
        }
    }
}
