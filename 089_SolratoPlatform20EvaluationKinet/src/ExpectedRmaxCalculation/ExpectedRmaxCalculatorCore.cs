/*
 * Derives an expected Rmax by scaling a reference response by the ratio of the series weight to
 * the reference weight, optionally rescaled by positive controls, and averaging every estimate.
 * Rmax controls are the reference when any exist. Otherwise the immobilized ligand level is used,
 * and with neither the result is null. Each reference is combined with each positive control
 * group, so two Rmax controls and three groups give up to six estimates. One stateless instance is
 * shared through Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.DataStructures;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation
{
    internal sealed class ExpectedRmaxCalculatorCore : IExpectedRmaxCalculatorCore
    {
        public static readonly IExpectedRmaxCalculatorCore Instance = new ExpectedRmaxCalculatorCore();

        private ExpectedRmaxCalculatorCore()
        {
        }

        public double? Calculate(double seriesAverageCycleNumber,
            float seriesMolecularWeight,
            IReadOnlyCollection<RmaxControlData> rmaxControlDataCollection,
            IReadOnlyCollection<PositiveControlGroup> positiveControlGroupCollection,
            ImmobilizedLigandData? immobilizedLigandData)
        {
            // Rmax controls take precedence, and the ligand data is consulted only when the
            // filtered control collection is empty.
            var rmaxControlCalculations = rmaxControlDataCollection.Any()
                ? CalculateUsingRmaxControls(seriesAverageCycleNumber, seriesMolecularWeight, rmaxControlDataCollection, positiveControlGroupCollection).ToArray()
                : immobilizedLigandData != null
                    ? CalculateUsingImmobilizationLevels(seriesAverageCycleNumber, seriesMolecularWeight, positiveControlGroupCollection, immobilizedLigandData.Value).ToArray()
                    : Array.Empty<double?>();

            // The array is empty when no reference exists or when every positive control group was
            // skipped for lacking a usable response.
            if (!rmaxControlCalculations.Any())
            {
                return null;
            }

            return rmaxControlCalculations.Average();
        }

        private static IEnumerable<double?> CalculateUsingRmaxControls(double seriesAverageCycleNumber, float seriesMolecularWeight, IEnumerable<RmaxControlData> rmaxControlDataCollection, IReadOnlyCollection<PositiveControlGroup> positiveControlGroupCollection)
        {
            foreach (var rmaxControlData in rmaxControlDataCollection)
            {
                // For example, a series weight of 50 against a control weight of 25 gives a factor
                // of 2, so an Rmax of 100 predicts 200.
                var molecularWeightFactor = (double)seriesMolecularWeight / (double)rmaxControlData.MolecularWeight;

                if (positiveControlGroupCollection.Any())
                {
                    var positiveControlCalculations = CalculateUsingPositiveControls(positiveControlGroupCollection, seriesAverageCycleNumber, rmaxControlData.AverageCycleNumber, rmaxControlData.Rmax, molecularWeightFactor);

                    foreach (var positiveControlCalculation in positiveControlCalculations)
                    {
                        yield return positiveControlCalculation;
                    }
                }
                else
                {
                    yield return rmaxControlData.Rmax * molecularWeightFactor;
                }
            }
        }

        private static IEnumerable<double?> CalculateUsingImmobilizationLevels(double seriesAverageCycleNumber,
            float seriesMolecularWeight,
            IReadOnlyCollection<PositiveControlGroup> positiveControlGroupCollection,
            ImmobilizedLigandData immobilizedLigandData)
        {
            var molecularWeightFactor = (double)seriesMolecularWeight / immobilizedLigandData.MolecularWeight;

            if (positiveControlGroupCollection.Any())
            {
                // The immobilization level is compared against the positive control response at
                // cycle 1 rather than at a control's average cycle.
                var positiveControlCalculations = CalculateUsingPositiveControls(positiveControlGroupCollection, seriesAverageCycleNumber, 1, immobilizedLigandData.ImmobilizationLevel, molecularWeightFactor);

                foreach (var positiveControlCalculation in positiveControlCalculations)
                {
                    yield return positiveControlCalculation;
                }
            }
            else
            {
                // Without positive controls there is exactly one estimate: the immobilization
                // level times the weight factor.
                yield return immobilizedLigandData.ImmobilizationLevel * molecularWeightFactor;
            }
        }

        private static IEnumerable<double?> CalculateUsingPositiveControls(IEnumerable<PositiveControlGroup> positiveControlGroupCollection,
            double seriesAverageCycleNumber,
            double rmaxControlAverageCycleNumber,
            double rmaxControlRmax,
            double molecularWeightFactor)
        {
            foreach (var positiveControlGroup in positiveControlGroupCollection)
            {
                // The ratio of the response at the series cycle to the response at the reference
                // cycle rescales the estimate. For example, 90 and 100 give 0.9, so an Rmax of 100
                // with factor 2 yields 180.
                var numerator = positiveControlGroup.CalculateResponse(seriesAverageCycleNumber);
                var denominator = positiveControlGroup.CalculateResponse(rmaxControlAverageCycleNumber);

                // A group with no response at either cycle, or with a reference response within
                // epsilon of zero, yields nothing instead of an infinite or undefined ratio.
                if (numerator.HasValue && denominator.HasValue && !(Math.Abs(denominator.Value) < double.Epsilon))
                {
                    var adjustedRatio = numerator.Value / denominator.Value;

                    yield return rmaxControlRmax * molecularWeightFactor * adjustedRatio;
                }
            }
        }
    }
}
