/*
 * Gives each EpitopeBinningBlockResponse value its label for display, through a fixed lookup table
 * shared by all callers.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models
{
    public static class EpitopeBinningBlockingResponseExtensions
    {
        /// <summary>
        /// The table is built once, when the class is first used. Each enum value needs its own
        /// entry here.
        /// </summary>
        private static Dictionary<EpitopeBinningBlockResponse, string> Response { get; } = new Dictionary<EpitopeBinningBlockResponse, string>
        {
            { EpitopeBinningBlockResponse.Blocking, "Blocking" },
            { EpitopeBinningBlockResponse.NonBlocking, "Non-Blocking" },
            { EpitopeBinningBlockResponse.Displacement, "Displacement" },
            { EpitopeBinningBlockResponse.NoData, "No Data" },
            { EpitopeBinningBlockResponse.Uncertain, "Uncertain" }
        };

        public static string ToDisplayString(this EpitopeBinningBlockResponse response)
        {
            // The dictionary indexer throws KeyNotFoundException for any value not in the table,
            // such as an integer cast to the enum.
            return Response[response];
        }
    }
}
