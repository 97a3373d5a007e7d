/*
 * Stands in for a log parser when no log is available, reporting that no information is missing
 * and returning empty id lists. Because the constructor is private, the shared static Instance is
 * the only way to obtain one. All values are fixed at construction and never change.
 */
using System;
using System.Collections.Generic;

using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Interfaces;

using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation
{
    internal class NullExpectedRmaxCalculatorLogParser : IExpectedRmaxCalculatorLogParser
    {
        [NotNull]
        public static IExpectedRmaxCalculatorLogParser Instance { get; } = new NullExpectedRmaxCalculatorLogParser();

        private NullExpectedRmaxCalculatorLogParser()
        {
        }

        public bool IsInformationMissingForRmaxControlOrImmobilizedLigand { get; } = false;

        public bool IsInformationMissingForSamples { get; } = false;

        public IReadOnlyList<string> RmaxControlSolutionsMissingInformation { get; } = Array.Empty<string>();

        public IReadOnlyList<string> SampleSolutionsMissingInformation { get; } = Array.Empty<string>();
    }
}
