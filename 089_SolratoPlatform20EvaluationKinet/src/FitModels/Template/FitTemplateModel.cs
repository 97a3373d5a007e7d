/*
 * Template form of a fit: its settings and whether to perform it.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels.Template
{
    public class FitTemplateModel
    {
        public FitSettingsTemplateModel Settings { get; set; }

        public bool IsPerformFit { get; set; }
    }
}
