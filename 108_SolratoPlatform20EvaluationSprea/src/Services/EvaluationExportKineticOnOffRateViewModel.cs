/*
 * Holds an existing kinetic on/off rate view model, set once in the constructor, inside a
 * PropertyChangedNotifier-derived view model for the spreadsheet export.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.OnOffRateMap;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services
{
    public class EvaluationExportKineticOnOffRateViewModel : PropertyChangedNotifier
    {
        public KineticOnOffRateViewModel KineticOnOffRateViewModel { get; }

        public EvaluationExportKineticOnOffRateViewModel(KineticOnOffRateViewModel kineticOnOffRateViewModel)
        {
            KineticOnOffRateViewModel = kineticOnOffRateViewModel;
        }
    }
}
