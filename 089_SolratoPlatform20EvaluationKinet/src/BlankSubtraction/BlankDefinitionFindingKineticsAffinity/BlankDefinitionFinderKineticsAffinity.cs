/*
 * Builds a blank definition finder holding one kinetics/affinity cycle searcher per channel, and
 * checks the search request before passing it to the base finder.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.BlankSubtraction.BlankDefinitionFindingKineticsAffinity
{
    public class BlankDefinitionFinderKineticsAffinity : BlankDefinitionFinder
    {
        public BlankDefinitionFinderKineticsAffinity(int numberOfChannels)
        {
            // Channels count from 1 to numberOfChannels inclusive, so 4 adds four searchers, and 0
            // or a negative count adds none.
            for (int channel = 1; channel <= numberOfChannels; channel++)
            {
                ChannelList.Add(new BlankDefinitionCyclesKineticsAffinity());
            }
        }

        public override BlankDefinitionFinderResult FindBlankDefinition(
            int run,
            int channel,
            int cycle,
            BlankDefinitionKey blankDefinitionKey,
            BlankDefinitionSearchDimension blankDefinitionSearchDimension,
            BlankDefinitionSearchScope blankDefinitionSearchScope)
        {
            if (blankDefinitionKey == null)
            {
                throw new ArgumentNullException(nameof(blankDefinitionKey));
            }

            if (blankDefinitionSearchDimension == BlankDefinitionSearchDimension.WithinCycle)
            {
                throw new ArgumentOutOfRangeException(nameof(blankDefinitionSearchDimension), "Value WithinCycle not supported.");
            }

            // Always ignore solution in Kinetics.
            blankDefinitionKey.IsIgnoreSolution = true;
            // Both flags are written onto the caller's key object, so they stay set after the
            // call. With IsIgnoreSolution true, BlankDefinitionKineticsAffinityKey skips its
            // solution comparison.
            blankDefinitionKey.IsMatchBlankControlAndSampleWithZeroConcentration = true;

            var blankDefinition = base.FindBlankDefinition(run, channel, cycle, blankDefinitionKey, blankDefinitionSearchDimension, blankDefinitionSearchScope);
            return blankDefinition;
        }
    }
}
