/*
 * Template entry naming an EC50 settings table column by its type; the sort template applier turns
 * it into a column source.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.Template
{
    public class Ec50SettingColumnTemplate : CurveSourceTemplateModel
    {
        public Ec50SettingsColumnType ColumnType { get; set; }
    }
}
