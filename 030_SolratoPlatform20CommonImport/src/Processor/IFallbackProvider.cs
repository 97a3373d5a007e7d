/*
 * Declares updating a contact-time fallback from injection data and volume, and assigning fallback
 * dissociation times from averaged event times across cycles.
 */
namespace Solrato.Platform20.Common.Import.Processor
{
    using DAL.Entity.Models;
    using System.Collections.Generic;

    internal interface IFallbackProvider
    {
        void UpdateCurrentContactTimeFallback(InjectData injectData, float? volumeInMicroliters);

        void AssignFallbackDissociationTimesUsingAverageEventTimes(IEnumerable<Cycle> cycles);
    }
}
