/*
 * Builds the "Binning settings" preview section. It contains two rows: whether uni-directional
 * results are included, and how uncertain results are binned.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Binning;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Template
{
    public class EpitopeBinningBinSettingsTemplateViewModel : PropertyChangedNotifier
    {
        private readonly EpitopeBinningBinSettingsTemplateModel _model;

        public EpitopeBinningBinSettingsTemplateViewModel(EpitopeBinningBinSettingsTemplateModel model)
        {
            _model = model;
        }

        /// <summary>
        /// "Include uni-directional" is true only for the Unidirectional acceptance criteria; any
        /// other criteria show false. The uncertain-handling value is shown through its
        /// display-name helper.
        /// </summary>
        public PreviewSection CreateSection()
        {
            return new PreviewSection("Binning settings", new[]
            {
                new PreviewRow(
                    "Include uni-directional",
                    _model.BinAcceptanceCriteria == EpitopeBinningBinAcceptanceCriteria.Unidirectional),
                new PreviewRow(
                    "Bin uncertain",
                    EpitopeBinningTreatUncertainAsOptionDisplayNames.GetDisplayName(_model.UncertainHandling)
                )
            });
        }
    }
}
