/*
 * Read-only results of expected Rmax logging: one flag for missing control or ligand information
 * and one for missing sample information, each with a list of solutions.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Interfaces
{
    public interface IExpectedRmaxCalculatorLogParser
    {
        bool IsInformationMissingForRmaxControlOrImmobilizedLigand { get; }

        bool IsInformationMissingForSamples { get; }

        IReadOnlyList<string> RmaxControlSolutionsMissingInformation { get; }

        IReadOnlyList<string> SampleSolutionsMissingInformation { get; }
    }
}
