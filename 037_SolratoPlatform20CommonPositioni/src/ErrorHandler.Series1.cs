using System.Collections.Generic;

namespace Solrato.Platform20.Common.Positioning
{
    public partial class ErrorHandler
    {
        /// <summary>
        /// Error texts for single-needle instruments (Series 1, used by 055 and 065): the generic
        /// transfer-volume text of Series 8, without its one-tray-per-cycle rule.
        /// </summary>
        public static IReadOnlyList<ErrorDescription> Series1Errors { get; } = new[]
        {
            new ErrorDescription(ErrorType.TransferVolumeSimulationFailedGeneric,
                NoPositionsForAll,
                ErrorDescription.CreateSuggestionList(NoPositionsForAll + ".",
                    "Change microplate type to one with more positions or larger volume.",
                    "Enable pooling for a commonly used solution or move it to the reagent bottle.",
                    "Reduce the number of cycles in the method."),
                NoPositionsForAll),
        };
    }
}
