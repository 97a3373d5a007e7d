using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using Solrato.Platform20.Evaluation.ReportPointDefinitionsEditor.ViewModels;
using Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.Models.EqualityComparer;

namespace Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.ViewModels
{
    /// <summary>
    /// Class represents view object of the report point definitions node in the Pme Preview view.
    /// </summary>
    public class PmeReportPointDefinitionViewModel : ReportPointDefinitionViewModel
    {
        private CompareResult _compareResult;

        /// <inheritdoc />
        public PmeReportPointDefinitionViewModel(ReportPointDefinitionModel model)
            : base(model)
        {
            // Every row starts uncompared, so it shows the None colour until a merge comparison
            // sets a result.
            _compareResult = CompareResult.None;
        }

        /// <summary>
        /// Equalit check result property, used when merge.
        /// </summary>
        public CompareResult CompareResult
        {
            get => _compareResult;

            set
            {
                // Assigning the current value again is ignored and raises no change notification.
                if (_compareResult != value)
                {
                    _compareResult = value;
                    // Only the colour string is announced, because it is derived from
                    // CompareResult and is what the merge view displays.
                    RaisePropertyChanged(() => CompareResultColorString);
                }
            }
        }

        /// <summary>
        /// Color matching the EqualityCheck result displayed in merge.
        /// </summary>
        public string CompareResultColorString => CompareResult.ToColorString();
    }
}
