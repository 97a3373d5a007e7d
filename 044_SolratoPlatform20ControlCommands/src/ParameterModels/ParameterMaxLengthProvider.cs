/*
 * Supplies the maximum text length for each known parameter identifier from a fixed static table,
 * and refuses identifiers that are not in it. The factory asks it when building every
 * string-backed and solution model, so an id missing here makes model creation throw. Numbered
 * variants, such as the per-index concentration, contact time, molecular weight and solution ids
 * for indices 0 to 5, carry the same limit as their unnumbered base id.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;

namespace Solrato.Platform20.Control.CommandsBusiness.ParameterModels
{
    public class ParameterMaxLengthProvider : IParameterMaxLengthProvider
    {
        #region Data Member

        /// <summary>
        /// The collection initializer calls Add for each entry, so a duplicate id, including a
        /// numbered id that yields the same string as another, would throw and surface as a type
        /// initialization failure the first time the class is used.
        /// </summary>
        private static readonly Dictionary<string, int> ParameterIdToMaxLengthDictionary =
            new Dictionary<string, int>
            {
                {ParameterIds.CommandName, 50},
                {ParameterIds.CommandTypeName, 50},
                {ParameterIds.Comment, 50},
                {ParameterIds.Concentration, 22},
                {ParameterIds.ConcentrationLetter(0), 22},
                {ParameterIds.ConcentrationLetter(1), 22},
                {ParameterIds.ConcentrationLetter(2), 22},
                {ParameterIds.ConcentrationLetter(3), 22},
                {ParameterIds.ConcentrationLetter(4), 22},
                {ParameterIds.ConcentrationLetter(5), 22},
                {ParameterIds.ConcentrationsPerCycle, 2},
                {ParameterIds.ContactTime, 4},
                {ParameterIds.ContactTimeNumber(0), 4},
                {ParameterIds.ContactTimeNumber(1), 4},
                {ParameterIds.ContactTimeNumber(2), 4},
                {ParameterIds.ContactTimeNumber(3), 4},
                {ParameterIds.ContactTimeNumber(4), 4},
                {ParameterIds.ContactTimeNumber(5), 4},
                {ParameterIds.DepositionSolution, 50},
                {ParameterIds.DepositionVolume, 10},
                {ParameterIds.Dilution, 10},
                {ParameterIds.DissociationTime, 5},
                {ParameterIds.ElutionSolution, 50},
                {ParameterIds.FlankingSolution, 50},
                {ParameterIds.FlowRate, 3},
                {ParameterIds.IncubationTime, 5},
                {ParameterIds.MixFraction, 2},
                {ParameterIds.MixSolution, 50},
                {ParameterIds.MolecularWeight, 10},
                {ParameterIds.MolecularWeightNumber(0), 10},
                {ParameterIds.MolecularWeightNumber(1), 10},
                {ParameterIds.MolecularWeightNumber(2), 10},
                {ParameterIds.MolecularWeightNumber(3), 10},
                {ParameterIds.MolecularWeightNumber(4), 10},
                {ParameterIds.MolecularWeightNumber(5), 10},
                {ParameterIds.PostAnalyteContactTime, 5},
                {ParameterIds.PreAnalyteContactTime, 4},
                {ParameterIds.AnalyteSolution, 50},
                {ParameterIds.AnalyteSolutionB, 50},
                {ParameterIds.Solution, 50},
                {ParameterIds.SolutionNumber(0), 50},
                {ParameterIds.SolutionNumber(1), 50},
                {ParameterIds.SolutionNumber(2), 50},
                {ParameterIds.SolutionNumber(3), 50},
                {ParameterIds.SolutionNumber(4), 50},
                {ParameterIds.SolutionNumber(5), 50},
                {ParameterIds.StabilizationPeriod, 3},
                {ParameterIds.TargetLevel, 6},
                {ParameterIds.WaitTime, 7},
                {ParameterIds.WashSolutionIae, 50},
            };
        #endregion

        #region Public Methods
        /// <summary>
        /// Looks the id up by exact, case-sensitive string match with the dictionary's default
        /// comparer; for example, CommandName gives 50 and FlowRate gives 3. A null id makes
        /// TryGetValue throw ArgumentNullException before the not-found check.
        /// </summary>
        public int GetMaxLength(string parameterId)
        {
            int maxLength;
            bool idWasFound = ParameterIdToMaxLengthDictionary.TryGetValue(parameterId, out maxLength);

            if (!idWasFound)
            {
                // An unknown id raises ArgumentOutOfRangeException naming the id instead of
                // returning a default, so callers never silently get a limit of zero.
                throw new ArgumentOutOfRangeException(
                    "parameterId", 
                    "The parameter id " + parameterId + " not found when trying to get the max length value.");
            }

            return maxLength;
        }

        #endregion Public Methods
    }
}
