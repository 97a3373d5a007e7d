/*
 * Builds preview content for a BLS template. CreateSection hands the machine learning settings to
 * MachineLearningSettingsPreviewViewModel under the title "Binder prediction".
 * AddCurvesInformation appends the three curve display flags to a section that the caller passes
 * in.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.Template
{

    public class BlsMachineLearningPreviewViewModel : PropertyChangedNotifier
    {
        private BlsMachineLearningTemplateModel Model { get; }

        public BlsMachineLearningPreviewViewModel(BlsMachineLearningTemplateModel model)
        {
            Model = model;
        }

        public PreviewSection CreateSection()
        {
            var machineLearningSettingsPreviewViewModel = new MachineLearningSettingsPreviewViewModel(Model.MachineLearningSettingsTemplateModel, "Binder prediction");

            return machineLearningSettingsPreviewViewModel.CreateSection();

        }

        private string ToDisplayString(bool choice)
        {
            return choice ? "Yes" : "No";
        }

        /// <summary>
        /// Appends the rows in a fixed order: reference sensorgram, typical fragment profile, then
        /// adjusted curves. Each row reads "Yes" or "No".
        /// </summary>
        public void AddCurvesInformation(PreviewSection section)
        {
            section.Add(new PreviewRow("Show sensorgram from reference flow cell", ToDisplayString(Model.ShowReferenceCurves)));
            section.Add(new PreviewRow("Show typical fragment profile curves", ToDisplayString(Model.ShowGhostCurves)));
            section.Add(new PreviewRow("Show adjusted curves", ToDisplayString(Model.ShowAdjustedCurves)));
        }
    }
}
