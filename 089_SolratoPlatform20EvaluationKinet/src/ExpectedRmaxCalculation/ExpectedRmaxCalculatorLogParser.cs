/*
 * Answers questions about missing input for the expected Rmax calculation by querying a logger for
 * particular entry types. The boolean properties report whether any entry of the relevant types
 * exists. The list properties return the ids attached to the molecular-weight-missing entries,
 * already filtered, deduplicated and sorted by the logger. The class keeps no state beyond the
 * logger, so each answer reflects the logger's contents at the time of the call.
 */
using System.Collections.Generic;

using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.DataStructures;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Interfaces;

using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation
{
    internal sealed class ExpectedRmaxCalculatorLogParser : IExpectedRmaxCalculatorLogParser
    {
        private readonly IExpectedRmaxCalculatorLogger _logger;

        /// <summary>
        /// True when at least one of three types is logged: Rmax control molecular weight missing,
        /// immobilized ligand level missing, or immobilized ligand molecular weight missing; the ||
        /// chain stops at the first hit.
        /// </summary>
        public bool IsInformationMissingForRmaxControlOrImmobilizedLigand
        {
            get
            {
                return
                    _logger.ContainsLogEntry(ExpectedRmaxCalculatorLogEntryType.RmaxControlMolecularWeightMissing) ||
                    _logger.ContainsLogEntry(ExpectedRmaxCalculatorLogEntryType.ImmobilizedLigandLevelMissing) ||
                    _logger.ContainsLogEntry(ExpectedRmaxCalculatorLogEntryType.ImmobilizedLigandMolecularWeightMissing);
            }
        }

        public bool IsInformationMissingForSamples => _logger.ContainsLogEntry(ExpectedRmaxCalculatorLogEntryType.SampleMolecularWeightMissing);

        /// <summary>
        /// Only ids of RmaxControlMolecularWeightMissing entries are returned; the logger drops
        /// entries of that type whose id is null or empty.
        /// </summary>
        [NotNull, ItemCanBeNull]
        public IReadOnlyList<string> RmaxControlSolutionsMissingInformation => _logger.GetLogEntryIds(ExpectedRmaxCalculatorLogEntryType.RmaxControlMolecularWeightMissing);

        [NotNull, ItemCanBeNull]
        public IReadOnlyList<string> SampleSolutionsMissingInformation => _logger.GetLogEntryIds(ExpectedRmaxCalculatorLogEntryType.SampleMolecularWeightMissing);

        public ExpectedRmaxCalculatorLogParser([NotNull] IExpectedRmaxCalculatorLogger logger)
        {
            _logger = logger;
        }
    }
}
