/*
 * Builds the curve subtraction preview section for an epitope binning template. It starts from the
 * shared curve subtraction section and, in blank-definition mode, appends the selected blank
 * injection.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveSubtraction.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Template
{
    public class EpitopeBinningCurveSubtractionPreviewViewModel : PropertyChangedNotifier
    {
        private readonly EpitopeBinningCurveSubtractionTemplateModel _model;

        public EpitopeBinningCurveSubtractionPreviewViewModel(EpitopeBinningCurveSubtractionTemplateModel model)
        {
            _model = model;
        }

        /// <summary>
        /// The "Blank injection" row is added only when the mode is SubtractBlankDefinition and a
        /// blank injection model is set; otherwise the shared section is returned unchanged.
        /// </summary>
        public PreviewSection CreateSection()
        {
            var section = new CurveSubtractionPreviewViewModel(_model.CurveSubtraction).CreateSection();

            if (_model.CurveSubtraction.CurveSubtractionMode == CurveSubtractionMode.SubtractBlankDefinition && _model.BlankInjection != null)
            {
                // The template selection is applied onto a fresh empty injection model, so that
                // the model's ToString produces the row text.
                var blankInjection = InjectionTypeAndIndexAndSubInjectionModel.CreateEmptyTypeAndIndexAndSubInjection();
                InjectionTypeAndIndexAndSubInjectionTemplateApplier.Apply(
                    _model.BlankInjection.SelectedBlankInjection,
                    blankInjection);
                section.Add(new PreviewRow("Blank injection", blankInjection.ToString()));
            }

            return section;
        }
    }
}
