/*
 * Builds the "Display settings" preview section, which holds a single row naming the chosen
 * antibody name setting.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Template
{
    public class EpitopeBinningDisplaySettingsPreviewViewModel : PropertyChangedNotifier
    {
        public EpitopeBinningDisplaySettingsPreviewViewModel(EpitopeBinningTemplateModel model)
        {
            // A null model is rejected at construction, so CreateSection can read Model without
            // checking it.
            Model = model ?? throw new System.ArgumentNullException(nameof(model));
        }

        public EpitopeBinningTemplateModel Model { get; }

        public PreviewSection CreateSection()
        {
            var section = new PreviewSection("Display settings", System.Array.Empty<PreviewRow>());
            section.Add(new PreviewRow("Antibody names", Model.AntibodyNameSetting.DisplayName()));
            return section;
        }
    }
}
