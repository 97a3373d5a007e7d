/*
 * Holds an optional report point definition that another definition can be positioned relative to.
 * Only its name is exposed, and a null model stands for the "none" choice.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;

namespace Solrato.Platform20.Evaluation.ReportPointDefinitionsEditor.ViewModels
{
    internal class RelativeReportPointViewModel : PropertyChangedNotifier
    {
        private readonly ReportPointDefinitionModel _model;

        public string Name
        {
            // A missing model yields an empty string, never null, so name comparisons on the list
            // entries don't fail.
            get { return _model?.Name ?? ""; }
        }

        public static RelativeReportPointViewModel NoReportPoint()
        {
            return new RelativeReportPointViewModel(null);
        }

        public RelativeReportPointViewModel(ReportPointDefinitionModel model)
        {
            _model = model;
        }

    }
}
