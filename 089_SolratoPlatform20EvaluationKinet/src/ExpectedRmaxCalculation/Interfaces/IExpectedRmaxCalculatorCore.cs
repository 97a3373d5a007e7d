/*
 * Declares the core expected-Rmax computation. It takes a series' average cycle number and
 * molecular weight, the Rmax control data, the positive control groups and optional immobilized
 * ligand data, and returns a nullable result.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.DataStructures;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Interfaces
{
    internal interface IExpectedRmaxCalculatorCore
    {
        double? Calculate(
            double seriesAverageCycleNumber,
            float seriesMolecularWeight,
            IReadOnlyCollection<RmaxControlData> rmaxControlDataCollection,
            IReadOnlyCollection<PositiveControlGroup> positiveControlGroupCollection,
            ImmobilizedLigandData? immobilizedLigandData);
    }
}
