/*
 * Chooses blank definitions by cycle within one run for kinetics/affinity. Preceding and following
 * searches are redirected to the base class's one-sided helpers. The single nearest search runs
 * both helpers and keeps the closer hit. It also carries over the excluded candidates from the
 * other side that lie within the chosen distance. The plural nearest search collects, on each
 * side, the unbroken stretch of adjacent cycles closest to the target, then merges both sides into
 * one result.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.BlankSubtraction.BlankDefinitionFindingKineticsAffinity
{
    public class BlankDefinitionCyclesKineticsAffinity : BlankDefinitionCycles
    {
        /// <summary>
        /// Both one-sided overrides use the same base helpers that FindNearestBlankDefinition calls
        /// directly, so all three searches see the same candidates.
        /// </summary>
        protected override BlankDefinitionFinderResult FindPrecedingBlankDefinition(int run, int cycle, BlankDefinitionKey blankDefinitionKey) => base.FindPrecedingOnlyBlankDefinition(run, cycle, blankDefinitionKey);

        protected override BlankDefinitionFinderResult FindFollowingBlankDefinition(int run, int cycle, BlankDefinitionKey blankDefinitionKey) => base.FindFollowingOnlyBlankDefinition(run, cycle, blankDefinitionKey);

        /// <summary>
        /// Find the nearest blank definition, preceding or following the cycle (the preceding one is used
        /// if the distance is the same). The excluded candidates of the other side that lie within the
        /// distance of the nearest blank definition are appended as excluded candidates.
        /// </summary>
        protected override BlankDefinitionFinderResult FindNearestBlankDefinition(int run, int cycle, BlankDefinitionKey blankDefinitionKey)
        {
            // Stays 0 unless both sides found a definition. With 0, the filter below adds no
            // following candidates and only preceding candidates at distance 0.
            int distance = 0;
            bool isPrecedingNearest;
            var preceding = FindPrecedingOnlyBlankDefinition(run, cycle, blankDefinitionKey);
            var following = FindFollowingOnlyBlankDefinition(run, cycle, blankDefinitionKey);

            if (preceding.BlankDefinition != null && following.BlankDefinition != null)
            {
                var pDistance = cycle - preceding.BlankDefinition.Cycle;
                var fDistance = following.BlankDefinition.Cycle - cycle;
                // Ties go to the preceding side. Target cycle 10 with blanks at 7 and 13 gives
                // pDistance 3 and fDistance 3, so the blank at 7 wins with distance 3.
                isPrecedingNearest = pDistance <= fDistance;
                distance = isPrecedingNearest ? pDistance : fDistance;
            }
            else
            {
                // With one side missing, the side that exists wins. If neither exists this is
                // false, and the following result, which holds no blank definition, is returned.
                isPrecedingNearest = preceding.BlankDefinition != null;
            }

            if (isPrecedingNearest)
            {
                // Continuing the example, following candidates at cycles 11 and 12 (distances 1
                // and 2) are appended. One at 13 is not, because the test is strictly below 3.
                var excludedBlankDefinitions = GetExcludedBlankDefinitionsWithinDistance(cycle, following, distance, isPrecedingNearest);
                preceding.AppendExcludedBlankDefinitionCandidates(excludedBlankDefinitions);

                return preceding;
            }
            
            {
                // Preceding candidates exactly at the chosen distance are kept too, mirroring the
                // tie rule that would have picked a preceding blank at that distance.
                var excludedBlankDefinitions = GetExcludedBlankDefinitionsWithinDistance(cycle, preceding, distance, isPrecedingNearest);
                following.AppendExcludedBlankDefinitionCandidates(excludedBlankDefinitions);

                return following;
            }
        }

        /// <summary>
        /// Uses absolute cycle distance, so one method serves both sides. Only the comparison (&lt;
        /// or &lt;=) depends on which side won.
        /// </summary>
        private static IEnumerable<BlankDefinition> GetExcludedBlankDefinitionsWithinDistance(int cycle, BlankDefinitionFinderResult blankDefinitionResult, int distance, bool isPrecedingNearest)
        {
            var excludedBlankDefinitions = new List<BlankDefinition>();
            foreach (var candidate in blankDefinitionResult.ExcludedBlankDefinitionCandidates)
            {
                var currentDistance = Math.Abs(cycle - candidate.Cycle);
                bool found;
                if (!isPrecedingNearest)
                {
                    // Preceding candidates at the same distance as the nearest following one are included.
                    found = currentDistance <= distance;
                }
                else
                {
                    // Only following candidates strictly closer than the nearest preceding one are included.
                    found = currentDistance < distance;
                }

                if (found)
                {
                    excludedBlankDefinitions.Add(candidate);
                }
            }

            return excludedBlankDefinitions;
        }

        protected override BlankDefinitionFinderResult FindNearestBlankDefinitions(int run, int cycle, BlankDefinitionKey blankDefinitionKey)
        {
            var result = FindConsecutivePrecedingBlankDefinitions(run, cycle, blankDefinitionKey);
            // The following stretch is appended onto the preceding result object, which is the one
            // returned.
            result.AppendResult(FindConsecutiveFollowingBlankDefinitions(run, cycle, blankDefinitionKey));
            return result;
        }

        private BlankDefinitionFinderResult FindConsecutivePrecedingBlankDefinitions(int run, int cycle, BlankDefinitionKey blankDefinitionKey)
        {
            var blankDefinitionResult = base.FindAllBlankDefinitions(run, blankDefinitionKey);

            // Descending order puts the cycle nearest the target first, which
            // GetFirstConsecutiveCycles needs because it grows the stretch from the first element.
            var preceding = blankDefinitionResult.BlankDefinitions.Where(b => b.Run == run && b.Cycle < cycle).OrderByDescending(b => b.Cycle).ToList();
            var blankDefinitions = GetFirstConsecutiveCycles(preceding);
            // Excluded candidates form their own independent stretch, which need not line up with
            // the blank definitions kept above.
            var excludedPrecedingCandidates = blankDefinitionResult.ExcludedBlankDefinitionCandidates.Where(b => b.Run == run && b.Cycle < cycle).OrderByDescending(b => b.Cycle).ToList();
            var excludedBlankDefinitions = GetFirstConsecutiveCycles(excludedPrecedingCandidates);

            return new BlankDefinitionFinderResult(blankDefinitions.ToList(), excludedBlankDefinitions);
        }

        private BlankDefinitionFinderResult FindConsecutiveFollowingBlankDefinitions(int run, int cycle, BlankDefinitionKey blankDefinitionKey)
        {
            var blankDefinitionResult = base.FindAllBlankDefinitions(run, blankDefinitionKey);

            var following = blankDefinitionResult.BlankDefinitions.Where(b => b.Run == run && b.Cycle > cycle).OrderBy(b => b.Cycle).ToList();
            var blankDefinitions = GetFirstConsecutiveCycles(following);
            var excludedFollowingCandidates = blankDefinitionResult.ExcludedBlankDefinitionCandidates.Where(b => b.Run == run && b.Cycle > cycle).OrderBy(b => b.Cycle).ToList();
            var excludedBlankDefinitions = GetFirstConsecutiveCycles(excludedFollowingCandidates);

            return new BlankDefinitionFinderResult(blankDefinitions.ToList(), excludedBlankDefinitions);
        }

        /// <summary>
        /// Keeps the first element, then each next one only while its cycle differs by exactly 1
        /// from the last kept one. The first gap or repeated cycle ends the scan. Descending 9, 8,
        /// 6 gives 9, 8; ascending 11, 12, 14 gives 11, 12; an empty list gives an empty result.
        /// </summary>
        private static IEnumerable<BlankDefinition> GetFirstConsecutiveCycles(List<BlankDefinition> blankDefinitions)
        {
            var orderedBlankDefinitions = new List<BlankDefinition>();

            foreach (var blankDefinition in blankDefinitions)
            {
                if (blankDefinition.Equals(blankDefinitions.First()))
                {
                    orderedBlankDefinitions.Add(blankDefinition);
                }
                else
                {
                    var diff = Math.Abs(orderedBlankDefinitions.Last().Cycle - blankDefinition.Cycle);
                    if (diff != 1)  // only continue to add if this is a time-consecutive cycle
                    {
                        break;
                    }
                    orderedBlankDefinitions.Add(blankDefinition);
                }
            }

            return orderedBlankDefinitions;
        }
    }
}
