/*
 * Groups the concentration chart's settings, caption and data-label models, each built over the
 * matching part of one ConcentrationChartEntity, and passes the tooltip provider through
 * unchanged.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    public class ConcentrationChartModel
    {
        public ChartSettingsModel Settings { get; }

        public ChartCaptionModel Caption { get; }

        public DataLabelsModel DataLabels { get; }
        public ICurveTooltipInjectionDataProvider CurveTooltipInjectionDataProvider { get; }
        
        public ConcentrationChartModel(ConcentrationTableModel tableModel, ConcentrationChartEntity entity, SystemCaptionProvider systemCaptionProvider, ICurveTooltipInjectionDataProvider curveTooltipInjectionDataProvider)
        {
            CurveTooltipInjectionDataProvider = curveTooltipInjectionDataProvider;
            Settings = new ChartSettingsModel(entity.Settings);
            Caption = new ChartCaptionModel(entity.Caption, systemCaptionProvider);
            // The data labels read from the table model as well as the entity, so the label source
            // can resolve to a current table column.
            DataLabels = new DataLabelsModel(tableModel, entity);
        }
    }
}
