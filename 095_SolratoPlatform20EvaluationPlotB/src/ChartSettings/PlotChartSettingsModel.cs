/*
 * Plot-specific chart settings model. It hands its entity straight to the base constructor, and
 * its factory takes the base default entity and moves the legend to the top.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.ChartSettings
{
    public class PlotChartSettingsModel : ChartSettingsModel
    {
        public PlotChartSettingsModel(ChartSettingsEntity entity) : base(entity)
        {
        }

        /// <summary>
        /// Declared with new, so this hides the base factory rather than overriding it: only a call
        /// made through PlotChartSettingsModel gets the top legend.
        /// </summary>
        public static new ChartSettingsEntity CreateDefaultEntity()
        {
            var entity = ChartSettingsModel.CreateDefaultEntity();
            entity.LegendPlacementLocation = LegendPlacementLocationEnumDal.Top;
            return entity;
        }
    }
}
