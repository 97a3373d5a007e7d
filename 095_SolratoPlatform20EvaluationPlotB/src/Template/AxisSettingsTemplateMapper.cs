/*
 * Converts plot axis settings between the stored entity, which nests one setting per axis, and the
 * flat template model, which keeps one property per axis and field. Every axis's source, response
 * type, column and report point are copied whatever the source is, so unused selections survive a
 * round trip. Enums go through MapByName, and report points are wrapped in or unwrapped from
 * ReportPointDataModelKey. The only axis-specific field is the distribution order, which belongs
 * to the bottom axis.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.AxisHandling;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.Template
{
    internal static class AxisSettingsTemplateMapper
    {
        /// <summary>
        /// All four axis entities are dereferenced without a check, so each must be non-null. A
        /// null SelectedReportPoint becomes a null key; any other value is wrapped in a new
        /// ReportPointDataModelKey.
        /// </summary>
        public static AxisSettingsTemplateModel MapToModel(AxisSettingsEntity entity)
        {
            // The right axis's contents are read even when PlotRightYAxisColumn is false; the flag
            // is kept alongside them, not applied to them.
            return new AxisSettingsTemplateModel
            {
                PlotRightYAxisColumn = entity.PlotRightYAxisColumn,
                PlotLeftAxisSource = entity.LeftAxis.AxisSource.MapByName<AxisSource>(),
                SelectedLeftYResponseType = entity.LeftAxis.SelectedResponseType.MapByName<EvaluationManagement.Common.ResponseType>(),
                SelectedLeftYColumnId = entity.LeftAxis.SelectedColumn,
                SelectedLeftYReportPoint = entity.LeftAxis.SelectedReportPoint != null ? new EvaluationManagement.DataModels.ReportPointDataModelKey(entity.LeftAxis.SelectedReportPoint) : null,
                PlotRightAxisSource = entity.RightAxis.AxisSource.MapByName<AxisSource>(),
                SelectedRightYResponseType = entity.RightAxis.SelectedResponseType.MapByName<EvaluationManagement.Common.ResponseType>(),
                SelectedRightYColumnId = entity.RightAxis.SelectedColumn,
                SelectedRightYReportPoint = entity.RightAxis.SelectedReportPoint != null ? new EvaluationManagement.DataModels.ReportPointDataModelKey(entity.RightAxis.SelectedReportPoint) : null,
                PlotBottomAxisSource = entity.BottomAxis.AxisSource.MapByName<AxisSource>(),
                SelectedXResponseType = entity.BottomAxis.SelectedResponseType.MapByName<EvaluationManagement.Common.ResponseType>(),
                SelectedXColumnId = entity.BottomAxis.SelectedColumn,
                SelectedXReportPoint = entity.BottomAxis.SelectedReportPoint != null ? new EvaluationManagement.DataModels.ReportPointDataModelKey(entity.BottomAxis.SelectedReportPoint) : null,
                SelectedDistribution = entity.BottomAxis.SelectedCombination.MapByName<DistributionOrder>(),
                PlotChByChAxisSource = entity.ChByChAxis.AxisSource.MapByName<AxisSource>(),
                SelectedChByChResponseType = entity.ChByChAxis.SelectedResponseType.MapByName<EvaluationManagement.Common.ResponseType>(),
                SelectedChByChColumnId = entity.ChByChAxis.SelectedColumn,
                SelectedChByChReportPoint = entity.ChByChAxis.SelectedReportPoint != null ? new EvaluationManagement.DataModels.ReportPointDataModelKey(entity.ChByChAxis.SelectedReportPoint) : null,
            };
        }

        /// <summary>
        /// Each axis becomes a new AxisSettingEntity. Report points are unwrapped through the key's
        /// Entity, and a null key gives a null report point.
        /// </summary>
        public static AxisSettingsEntity MapToEntity(AxisSettingsTemplateModel model)
        {
            // Only the bottom axis gets SelectedCombination, taken from SelectedDistribution. The
            // other three entities leave it at whatever AxisSettingEntity defaults to.
            return new AxisSettingsEntity
            {
                PlotRightYAxisColumn = model.PlotRightYAxisColumn,
                LeftAxis = new AxisSettingEntity
                {
                    AxisSource = model.PlotLeftAxisSource.MapByName<AxisSourceDal>(),
                    SelectedResponseType = model.SelectedLeftYResponseType.MapByName<ResponseTypeDal>(),
                    SelectedColumn = model.SelectedLeftYColumnId,
                    SelectedReportPoint = model.SelectedLeftYReportPoint?.Entity,
                },
                RightAxis = new AxisSettingEntity
                {
                    AxisSource = model.PlotRightAxisSource.MapByName<AxisSourceDal>(),
                    SelectedResponseType = model.SelectedRightYResponseType.MapByName<ResponseTypeDal>(),
                    SelectedColumn = model.SelectedRightYColumnId,
                    SelectedReportPoint = model.SelectedRightYReportPoint?.Entity,
                },
                ChByChAxis = new AxisSettingEntity
                {
                    AxisSource = model.PlotChByChAxisSource.MapByName<AxisSourceDal>(),
                    SelectedResponseType = model.SelectedChByChResponseType.MapByName<ResponseTypeDal>(),
                    SelectedColumn = model.SelectedChByChColumnId,
                    SelectedReportPoint = model.SelectedChByChReportPoint?.Entity,
                },
                BottomAxis = new AxisSettingEntity
                {
                    AxisSource = model.PlotBottomAxisSource.MapByName<AxisSourceDal>(),
                    SelectedResponseType = model.SelectedXResponseType.MapByName<ResponseTypeDal>(),
                    SelectedColumn = model.SelectedXColumnId,
                    SelectedReportPoint = model.SelectedXReportPoint != null ? model.SelectedXReportPoint.Entity : null,
                    SelectedCombination = model.SelectedDistribution.MapByName<CombinationOrderDal>(),
                },
            };
        }
    }
}
