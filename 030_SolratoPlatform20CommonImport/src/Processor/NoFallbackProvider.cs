/*
 * Fulfils the fallback contract with empty methods, so non-Mdl runs keep contact and dissociation
 * times exactly as parsed.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.Import.Processor
{
    internal class NoFallbackProvider : IFallbackProvider
    {
        public void UpdateCurrentContactTimeFallback(InjectData injectData, float? volumeInMicroliters)
        {
        }

        public void AssignFallbackDissociationTimesUsingAverageEventTimes(IEnumerable<Cycle> cycles)
        {
        }
    }
}
