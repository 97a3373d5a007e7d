/*
 * Gives user-facing labels for how uncertain results are treated in binning. Uncertain reads
 * "Separately", and the other two options read "As blocking" and "As non-blocking". An option with
 * no entry throws KeyNotFoundException from the lookup.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Binning
{
    public static class EpitopeBinningTreatUncertainAsOptionDisplayNames
    {
        private static readonly IReadOnlyDictionary<EpitopeBinningTreatUncertainAsOption, string> Map = new Dictionary<EpitopeBinningTreatUncertainAsOption, string>
        {
            {EpitopeBinningTreatUncertainAsOption.Uncertain, "Separately"},
            {EpitopeBinningTreatUncertainAsOption.Blocking, "As blocking"},
            {EpitopeBinningTreatUncertainAsOption.NonBlocking, "As non-blocking"}
        };

        public static string GetDisplayName(EpitopeBinningTreatUncertainAsOption option)
        {
            return Map[option];
        }
    }
}
