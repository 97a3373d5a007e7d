using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding
{
    /// <summary>
    /// Holds the blank definitions of one channel, keyed by run, cycle and blank definition key,
    /// and answers the searches for a blank cycle relative to a measured cycle.
    /// </summary>
    public class BlankDefinitionCycles
    {
        #region Properties

        #region Cycles

        /// <summary>
        /// Stores the cycles for the BlankDefinition
        /// </summary>
        protected internal Dictionary<BlankDefinitionCycleKey, BlankDefinition> Cycles { get; private set; }

        #endregion

        #endregion 

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BlankDefinitionCycles" /> class.
        /// </summary>
        public BlankDefinitionCycles()
        {
            // Starts empty; every search on an empty dictionary yields a result with no blank
            // definition and no excluded candidates.
            Cycles = new Dictionary<BlankDefinitionCycleKey, BlankDefinition>();
        }

        #endregion

        #region Public Methods

        #region AddCycle

        /// <summary>
        /// Adds a BlankDefinition instance determined by the blankDefinition argument.
        /// </summary>
        /// <param name="blankDefinition"></param>
        public void AddCycle(BlankDefinition blankDefinition)
        {
            if (blankDefinition == null)
                throw new ArgumentNullException("blankDefinition");

            // The key combines run, cycle and blank definition key, so one cycle may hold several
            // blank definitions as long as their keys differ.
            var key = new BlankDefinitionCycleKey
            {
                Run = blankDefinition.Run,
                Cycle = blankDefinition.Cycle,
                BlankDefinitionKey = blankDefinition.BlankDefinitionKey
            };

            // Dictionary.Add throws ArgumentException when a definition with the same run, cycle
            // and key was already added, so duplicates are rejected rather than replaced.
            Cycles.Add(key, blankDefinition);
        }

        #endregion

        #region Clear

        /// <summary>
        /// Clears the BlankDefinition instance
        /// </summary>
        public void Clear()
        {
            // Each stored definition is cleared before the dictionary is emptied, so references
            // held elsewhere also see the cleared state.
            foreach (var cycle in Cycles)
            {
                cycle.Value.Clear();
            }
            Cycles.Clear();
        }

        #endregion

        #region FindBlankDefinition

        /// <summary>
        /// Attempts to find a BlankDefinition instance based on the constraints set by the input arguments.
        /// </summary>
        /// <param name="run"></param>
        /// <param name="cycle"></param>
        /// <param name="blankDefinitionKey"></param>
        /// <param name="blankDefinitionSearchScope"></param>
        /// <returns>
        /// If a blank cycle can be found it will be stored in the Cylce return argument. Otherwise the Cyle argument will hold null.
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public BlankDefinitionFinderResult FindBlankDefinition(int run,
                                                               int cycle,
                                                               BlankDefinitionKey blankDefinitionKey,
                                                               BlankDefinitionSearchScope blankDefinitionSearchScope)
        {
            // The scope picks how the search widens: Preceding and Following fall back to the
            // other direction, Nearest returns one side, AverageOfNearest may return both sides.
            switch (blankDefinitionSearchScope)
            {
                case BlankDefinitionSearchScope.Preceding:
                    return FindPrecedingBlankDefinition(run, cycle, blankDefinitionKey);

                case BlankDefinitionSearchScope.Following:
                    return FindFollowingBlankDefinition(run, cycle, blankDefinitionKey);

                case BlankDefinitionSearchScope.Nearest:
                    return FindNearestBlankDefinition(run, cycle, blankDefinitionKey);

                case BlankDefinitionSearchScope.AverageOfNearest:
                    return FindNearestBlankDefinitions(run, cycle, blankDefinitionKey);
            }
            // Reached only for scope values not handled above.
            throw new ArgumentOutOfRangeException("blankDefinitionSearchScope");
        }

        /// <summary>
        /// Returns every blank definition of the run with this key regardless of cycle, split into
        /// usable ones and excluded ones; order follows dictionary enumeration, not cycle order.
        /// </summary>
        public BlankDefinitionFinderResult FindAllBlankDefinitions(int run, BlankDefinitionKey blankDefinitionKey)
        {
            var blankDefinitions = Cycles.Where(keyValue => keyValue.Key.Run == run && keyValue.Value.BlankDefinitionKey.Equals(blankDefinitionKey) && !keyValue.Value.IsExcluded)
                                         .Select(keyValue => keyValue.Value);

            var excludedBlankDefinitions = Cycles.Where(keyValue => keyValue.Key.Run == run && keyValue.Value.BlankDefinitionKey.Equals(blankDefinitionKey) && keyValue.Value.IsExcluded)
                                                 .Select(keyValue => keyValue.Value);

            return new BlankDefinitionFinderResult(blankDefinitions.ToList(), excludedBlankDefinitions);
        }

        /// <summary>
        /// Exact lookup: returns the definition stored at this run and cycle for this key, or null
        /// when there is none.
        /// </summary>
        public BlankDefinition GetBlankDefinitionAtCycle(int run, int cycle, BlankDefinitionKey blankDefinitionKey)
        {
            BlankDefinition result = null;

            // FirstOrDefault on key/value pairs yields a default pair whose Key is null when
            // nothing matches, which the null check below relies on.
            var foundKey = Cycles.FirstOrDefault(keyValue => keyValue.Key.Run == run && keyValue.Key.Cycle == cycle && keyValue.Value.BlankDefinitionKey.Equals(blankDefinitionKey)).Key;

            if (foundKey != null)
            {
                result = this.Cycles[foundKey];
            }

            return result;
        }

        #endregion

        #endregion

        #region FindPrecedingBlankDefinition

        /// <summary>
        /// Attempts to find a preceding BlankDefinition instance based on the constraints set by the input arguments. If a preceding BlankDefinition
        /// cannot be found then the following element is searched for.
        /// </summary>
        /// <param name="run"></param>            
        /// <param name="cycle"></param>
        /// <param name="blankDefinitionKey"></param>
        /// <returns>
        /// If a blank cycle can be found it will be stored in the Cylce return argument. Otherwise the Cyle argument will hold null.
        /// </returns>
        protected virtual BlankDefinitionFinderResult FindPrecedingBlankDefinition(int run, int cycle, BlankDefinitionKey blankDefinitionKey)
        {
            // The preceding search is inclusive, so a blank at the same cycle counts as preceding
            // and ends the search here.
            var blankDefinitionFinderResult = FindPrecedingOnlyBlankDefinition(run, cycle, blankDefinitionKey);
            if (blankDefinitionFinderResult.BlankDefinition == null)
            {
                // Fallback only when no usable preceding blank exists; the following result,
                // including its excluded candidates, is merged into the preceding one.
                var followingBlankDefinitionFinderResult = FindFollowingOnlyBlankDefinition(run, cycle, blankDefinitionKey);
                blankDefinitionFinderResult.AppendResult(followingBlankDefinitionFinderResult);
            }

            return blankDefinitionFinderResult;
        }

        #endregion

        #region FindFollowingBlankDefinition

        /// <summary>
        /// Attempts to find a following BlankDefinition instance based on the constraints set by the input arguments. If a following BlankDefinition
        /// cannot be found then the preceding element is searched for.
        /// </summary>
        /// <param name="run"></param>
        /// <param name="cycle"></param>
        /// <param name="blankDefinitionKey"></param>
        /// <returns>
        /// If a blank cycle can be found it will be stored in the Cylce return argument. Otherwise the Cyle argument will hold null.
        /// </returns>
        protected virtual BlankDefinitionFinderResult FindFollowingBlankDefinition(int run, int cycle, BlankDefinitionKey blankDefinitionKey)
        {
            // The following search is inclusive, so a blank at the same cycle counts as following
            // and ends the search here.
            var blankDefinitionFinderResult = FindFollowingOnlyBlankDefinition(run, cycle, blankDefinitionKey);
            if (blankDefinitionFinderResult.BlankDefinition == null)
            {
                // Fallback only when no usable following blank exists.
                var precedingBlankDefinitionFinderResult = FindPrecedingOnlyBlankDefinition(run, cycle, blankDefinitionKey);
                blankDefinitionFinderResult.AppendResult(precedingBlankDefinitionFinderResult);
            }

            return blankDefinitionFinderResult;
        }

        #endregion

        #region FindNearestBlankDefinition

        /// <summary>
        /// Attempts to find a nearest BlankDefinition instance based on the constraints set by the input arguments. A nearest BlankDefnition instance must exist.
        /// </summary>
        /// <param name="run"></param>
        /// <param name="cycle"></param>
        /// <param name="blankDefinitionKey"></param>
        /// <returns>
        /// If a blank cycle can be found it will be stored in the Cylce return argument. Otherwise the Cyle argument will hold null.
        /// </returns>
        protected virtual BlankDefinitionFinderResult FindNearestBlankDefinition(int run, int cycle, BlankDefinitionKey blankDefinitionKey)
        {
            // Both directions are searched in full, even when only one side will be returned, so
            // excluded candidates of both sides can be reported.
            var precedingBlankDefinitionFinderResult = FindPrecedingOnlyBlankDefinition(run, cycle, blankDefinitionKey);
            var followingBlankDefinitionFinderResult = FindFollowingOnlyBlankDefinition(run, cycle, blankDefinitionKey);
            bool isPrecedingNearest;
            if (precedingBlankDefinitionFinderResult.BlankDefinition != null && followingBlankDefinitionFinderResult.BlankDefinition != null)
            {
                // Both distances are zero or positive because the searches are bounded by the
                // cycle. Example: cycle 10, preceding blank at 7, following at 12 gives distances
                // 3 and 2, so the following blank wins.
                var precedingDistance = cycle - precedingBlankDefinitionFinderResult.BlankDefinition.Cycle;
                var followingDistance = followingBlankDefinitionFinderResult.BlankDefinition.Cycle - cycle;
                // On a tie the preceding blank is chosen; a blank at the cycle itself appears on
                // both sides with distance 0 and is returned as preceding.
                isPrecedingNearest = precedingDistance <= followingDistance;
            }
            else
            {
                // With only one side found that side wins; with neither found the following result
                // is returned, which holds no blank definition.
                isPrecedingNearest = precedingBlankDefinitionFinderResult.BlankDefinition != null;
            }


            BlankDefinitionFinderResult result;
            if (isPrecedingNearest)
            {
                // Only the excluded candidates of the losing side are kept, not its blank
                // definition.
                precedingBlankDefinitionFinderResult.AppendExcludedBlankDefinitionCandidates(followingBlankDefinitionFinderResult.ExcludedBlankDefinitionCandidates);
                result = precedingBlankDefinitionFinderResult;
            }
            else
            {
                followingBlankDefinitionFinderResult.AppendExcludedBlankDefinitionCandidates(precedingBlankDefinitionFinderResult.ExcludedBlankDefinitionCandidates);
                result = followingBlankDefinitionFinderResult;
            }

            return result;
        }

        #endregion

        #region FindNearestBlankDefinitions

        /// <summary>
        /// Attempts to find a nearest BlankDefinition instances based on the constraints set by the input arguments. A preceding BlankDefnition
        /// instance is searched for as well as a following BlankDefinition elements return even if one of them could not be found.
        /// </summary>
        /// <param name="run"></param>
        /// <param name="cycle"></param>
        /// <param name="blankDefinitionKey"></param>
        /// <returns>
        /// If a blank cycle can be found it will be stored in the Cylce return argument. Otherwise the Cyle argument will hold null.
        /// </returns>
        protected virtual BlankDefinitionFinderResult FindNearestBlankDefinitions(int run, int cycle, BlankDefinitionKey blankDefinitionKey)
        {
            // Both sides are searched so a pair enclosing the cycle can be returned for averaging.
            var precedingBlankDefinitionFinderResult = FindPrecedingOnlyBlankDefinition(run, cycle, blankDefinitionKey);
            var followingBlankDefinitionFinderResult = FindFollowingOnlyBlankDefinition(run, cycle, blankDefinitionKey);
            // A blank at the measured cycle is found by both inclusive searches; the cycle check
            // keeps it from being returned twice as a pair.
            if (precedingBlankDefinitionFinderResult.BlankDefinition != null && followingBlankDefinitionFinderResult.BlankDefinition != null
                && precedingBlankDefinitionFinderResult.BlankDefinition.Cycle != followingBlankDefinitionFinderResult.BlankDefinition.Cycle)
            {
                // Preceding blank comes first and following second, so BlankDefinition and
                // SecondBlankDefinition of the result follow cycle order.
                precedingBlankDefinitionFinderResult.AppendResult(followingBlankDefinitionFinderResult);
                return precedingBlankDefinitionFinderResult;
            }
            //only found one blank definition
            if (precedingBlankDefinitionFinderResult.BlankDefinition != null)
            {
                precedingBlankDefinitionFinderResult.AppendExcludedBlankDefinitionCandidates(followingBlankDefinitionFinderResult.ExcludedBlankDefinitionCandidates);
                return precedingBlankDefinitionFinderResult;
            }

            // Reached when no preceding blank was found; the result may then also hold no blank
            // definition at all.
            followingBlankDefinitionFinderResult.AppendExcludedBlankDefinitionCandidates(precedingBlankDefinitionFinderResult.ExcludedBlankDefinitionCandidates);
            return followingBlankDefinitionFinderResult;
        }

        #endregion

        #region FindPrecedingOnlyBlankDefinition

        /// <summary>
        /// Attempts to find a preceding BlankDefinition instance based on the constraints set by the input arguments.
        /// </summary>
        /// <param name="run"></param>
        /// <param name="cycle"></param>
        /// <param name="blankDefinitionKey"></param>
        /// <returns>
        /// If a blank cycle can be found it will be stored in the Cylce return argument. Otherwise the Cyle argument will hold null.
        /// </returns>
        protected BlankDefinitionFinderResult FindPrecedingOnlyBlankDefinition(int run, int cycle, BlankDefinitionKey blankDefinitionKey)
        {
            // Sorting by cycle lets LastOrDefault below pick the highest qualifying cycle, that is
            // the closest one at or before the given cycle.
            var sortedCycles = Cycles.OrderBy(keyValue => keyValue.Key.Cycle);

            // Excluded blank definitions are skipped, so the search moves further back past them.
            var precedingBlankDefinition = sortedCycles.LastOrDefault(keyValue => keyValue.Key.Run == run && keyValue.Key.Cycle <= cycle
                                                                          && keyValue.Value.BlankDefinitionKey.Equals(blankDefinitionKey)
                                                                          && !keyValue.Value.IsExcluded).Value;

            // Collected before the closest usable blank is known; trimmed below to the ones that
            // lie between it and the cycle.
            var excludedBlankDefinitions = sortedCycles.Where(keyValue => keyValue.Key.Run == run && keyValue.Key.Cycle <= cycle
                                                             && keyValue.Value.BlankDefinitionKey.Equals(blankDefinitionKey)
                                                             && keyValue.Value.IsExcluded).Select(keyValue => keyValue.Value).ToList();

            if (precedingBlankDefinition != null)
            {
                // Only excluded blanks passed over on the way back are reported. Example: usable
                // blank at 3, excluded at 2 and 5, cycle 8 keeps only 5.
                excludedBlankDefinitions = excludedBlankDefinitions.Where(bd => bd.Cycle > precedingBlankDefinition.Cycle).ToList();
            }

            // With no usable blank found, every excluded blank at or before the cycle is reported.
            return new BlankDefinitionFinderResult(precedingBlankDefinition, excludedBlankDefinitions);
        }

        #endregion

        #region FindFollowingOnlyBlankDefinition

        /// <summary>
        /// Attempts to find a following BlankDefinition instance based on the constraints set by the input arguments.
        /// </summary>
        /// <param name="run"></param>
        /// <param name="cycle"></param>
        /// <param name="blankDefinitionKey"></param>
        /// <returns>
        /// If a blank cycle can be found it will be stored in the Cylce return argument. Otherwise the Cyle argument will hold null.
        /// </returns>
        protected BlankDefinitionFinderResult FindFollowingOnlyBlankDefinition(int run, int cycle, BlankDefinitionKey blankDefinitionKey)
        {
            // Sorting by cycle lets FirstOrDefault below pick the lowest qualifying cycle, the
            // closest one at or after the given cycle.
            var sortedCycles = Cycles.OrderBy(keyValue => keyValue.Key.Cycle);

            var followingBlankDefinition = sortedCycles.FirstOrDefault(keyValue => keyValue.Key.Run == run && keyValue.Key.Cycle >= cycle
                                                                           && keyValue.Value.BlankDefinitionKey.Equals(blankDefinitionKey)
                                                                           && !keyValue.Value.IsExcluded).Value;

            var excludedBlankDefinitions = sortedCycles.Where(keyValue => keyValue.Key.Run == run && keyValue.Key.Cycle >= cycle
                                                              && keyValue.Value.BlankDefinitionKey.Equals(blankDefinitionKey)
                                                              && keyValue.Value.IsExcluded).Select(keyValue => keyValue.Value).ToList();

            if (followingBlankDefinition != null)
            {
                // Only excluded blanks passed over on the way forward are kept. Example: cycle 4,
                // excluded at 5 and 9, usable blank at 7 keeps only 5.
                excludedBlankDefinitions = excludedBlankDefinitions.Where(bd => bd.Cycle < followingBlankDefinition.Cycle).ToList();
            }

            return new BlankDefinitionFinderResult(followingBlankDefinition, excludedBlankDefinitions);
        }

        #endregion

        #region NegativeControlSolutionAndConcentrationList

        /// <summary>
        /// Gets a list of the solutions of all negative control cycles.
        /// </summary>
        /// <returns></returns>
        public List<BlankDefinitionTypeKey> NegativeControlSolutionAndConcentrationList()
        {
            // Distinct runs on an anonymous type, which compares by value, so each solution and
            // concentration pair appears once however many cycles share it.
            return Cycles.Where(cycleKeyValue => cycleKeyValue.Value.BlankDefinitionKey.BlankDefinitionTypes == BlankDefinitionTypes.NegativeControl)
                         .Select(cycleKeyValue => new { cycleKeyValue.Value.BlankDefinitionKey.Solution, cycleKeyValue.Value.BlankDefinitionKey.Concentration }).Distinct()
                         .Select(x => BlankDefinitionTypeKey.CreateNegativeControlKey(x.Solution, x.Concentration))
                         .ToList();
        }

        #endregion

        #region BlankControlList

        /// <summary>
        /// Gets a list of all blank control cycles.
        /// </summary>
        /// <returns></returns>
        public List<BlankDefinitionTypeKey> BlankControlList()
        {
            // Blank controls are distinguished by solution only; concentration is not part of
            // their key.
            return Cycles.Where(cycleKeyValue => cycleKeyValue.Value.BlankDefinitionKey.BlankDefinitionTypes == BlankDefinitionTypes.BlankControl)
                         .Select(cycleKeyValue => new { cycleKeyValue.Value.BlankDefinitionKey.Solution }).Distinct()
                         .Select(x => BlankDefinitionTypeKey.CreateBlankControlKey(x.Solution))
                         .ToList();
        }

        #endregion

        #region HasSampleWithZeroConcentration

        /// <summary>
        /// True when any stored definition in any run is of the sample with zero concentration
        /// type.
        /// </summary>
        public bool HasSampleWithZeroConcentration()
        {
            return Cycles.Where(keyValue => keyValue.Value.BlankDefinitionKey.BlankDefinitionTypes == BlankDefinitionTypes.SampleWithZeroConcentration).Any();
        }

        #endregion
    }
}
