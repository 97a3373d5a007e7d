/*
 * Adds the fixed key, group name and export flag that image export items carry to the chart legend
 * view model.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage
{
    public class ExportLegendViewModel:LegendViewModel, IImageViewModel
    {
        public const string LegendExportKey = "Legend_for_export_key";

        public string Key => LegendExportKey;

        public bool ShowInExport => true;

        public string GroupName => "Legend";
    }
}
