using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template
{
    /// <summary>
    /// Contains methods for applying template to epitope binning bin settings model.
    /// </summary>
    public static class EpitopeBinningBinSettingsTemplateApplier
    {
        /// <summary>
        /// Applies the given template model to epitope binning bin settings model.
        /// </summary>
        /// <param name="templateModel"> Template model to apply to the epitope binning bin settings model. </param>
        /// <param name="evaluationModel"> Epitope binning bin settings model that needs to be applied. </param>
        public static void Apply(EpitopeBinningBinSettingsTemplateModel templateModel, EpitopeBinningBinSettingsModel evaluationModel)
        {
            // The template's UncertainHandling is assigned to BlockingDefinition, so the two
            // properties must share one type.
            evaluationModel.BinAcceptance = templateModel.BinAcceptanceCriteria;
            evaluationModel.BlockingDefinition = templateModel.UncertainHandling;
        }
    }
}
