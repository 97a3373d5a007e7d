/*
 * Fills in times missing from Mdl runs. InjectionCollection.Update calls it per event to derive a
 * contact time from injected volume and flow. A later pass over all cycles assigns dissociation
 * times from the gaps between recorded stop and end events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.Import.Processor
{
    internal class MdlFallbackProvider : IFallbackProvider
    {
        public void UpdateCurrentContactTimeFallback(InjectData injectData, float? volumeInMicroliters)
        {
            if (!volumeInMicroliters.HasValue || injectData.ContactTime.HasValue)
            {
                return;
            }

            var flow = injectData.Flow;

            if (flow <= 0)
            {
                return;
            }

            // Applies only when a volume is given, no contact time exists and flow is positive.
            // For example, 50 µL at 25 µL/min is 2 minutes, giving 120 s; fractional seconds are
            // dropped by Math.Floor.
            var injectionTimeInMinutes = volumeInMicroliters.Value / flow;
            var injectionTimeInSeconds = (short)Math.Floor(60 * injectionTimeInMinutes);

            injectData.ContactTime = injectionTimeInSeconds;
        }

        public void AssignFallbackDissociationTimesUsingAverageEventTimes(IEnumerable<Cycle> cycles)
        {
            foreach (var cycleGroup in cycles.GroupBy(cy => new { cy.StepPurpose, cy.StepName }))
            {
                foreach (var injectionGroup in GetInjectionGroups(cycleGroup))
                {
                    var dissociationTimes = GetDissociationTimes(injectionGroup);
                    // The gap average is rounded half away from zero. If any gap lies more than 2
                    // s from it, the group is skipped. For example, gaps 118, 120 and 121 average
                    // 119.67, which rounds to 120, so all three get 120; gaps 100 and 110 average
                    // 105 and are skipped.
                    var averageTime = (short)Math.Round(dissociationTimes.Average(), MidpointRounding.AwayFromZero);

                    if (dissociationTimes.Any(t => Math.Abs(averageTime - t) > 2))
                    {
                        continue;
                    }

                    foreach (var injection in injectionGroup)
                    {
                        injection.DissociationTime = averageTime;
                    }
                }
            }
        }

        private static IEnumerable<IGrouping<int, InjectData>> GetInjectionGroups(IEnumerable<Cycle> cycleGroup)
        {
            // Cycles sharing step purpose and name form one pool, and within it injections are
            // grouped by Index. Only injections lacking a dissociation time but having both end
            // and stop times are candidates.
            return cycleGroup.SelectMany(cy => cy.Curves).SelectMany(c => c.InjectDataCollection).Where(i => !i.DissociationTime.HasValue && i.DissociationEndTime.HasValue && i.StopTime.HasValue).GroupBy(i => i.Index);
        }

        private static List<double> GetDissociationTimes(IEnumerable<InjectData> injectionGroup)
        {
            return injectionGroup.Where(i => i.DissociationEndTime.HasValue && i.StopTime.HasValue).Select(i => i.DissociationEndTime.Value - i.StopTime.Value).ToList();
        }
    }
}
