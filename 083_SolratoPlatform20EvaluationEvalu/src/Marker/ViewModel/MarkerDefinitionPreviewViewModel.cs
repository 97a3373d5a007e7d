/*
 * Shows a marker definition template's Name and Description, read from the wrapped model on each
 * access. Only the constructor assigns that model, since its setter is private.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerDefinitions.Template;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel
{
    public class MarkerDefinitionPreviewViewModel : PropertyChangedNotifier
    {
        private MarkerDefinitionEvaluationTemplateModel Model { get; set; }
        public string Name => Model.Name;
        public string Description => Model.Description;

        public MarkerDefinitionPreviewViewModel(MarkerDefinitionEvaluationTemplateModel model)
        {
            Model = model;
        }
    }
}
