/*
 * Chooses a U-value calculator from the fit model's runtime type. Affinity fits, and kinetics fits
 * that are not "OneToOne" or are invalid, get the not-calculated result. Valid one-to-one kinetics
 * fits get a full calculator. It combines a per-curve parameter provider and the squared residual
 * sum, both reading the same fit model.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Calculators;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Models;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Factories
{
    static class UValueCalculatorFactory
    {
        public static IUValueCalculator Create(FitModel fitModel)
        {
            switch (fitModel)
            {
                case FitModelAffinity _:
                    return new UValueNotValidCalculator();
                case FitModelKinetics kinetics:
                    return Create(kinetics);
                default:
                    // A null fitModel matches no type pattern, so it also ends up here and throws.
                    throw new System.ArgumentException("Fit model type not supported.", nameof(fitModel));
            }
        }

        private static IUValueCalculator Create(FitModelKinetics fitModel)
        {
            // The ordinal comparison is case-sensitive, so only the exact text "OneToOne" passes
            // this check.
            if (!string.Equals(fitModel.Settings.Identifier, "OneToOne", System.StringComparison.Ordinal) //Not 1:1
                ||
                !fitModel.Results.IsValid //invalid fit
            )
            {
              return new UValueNotValidCalculator();
            }

            return new UValueCalculator(
                new UValueCombinationCalculator(
                    new ParameterProvider(fitModel),
                    new SquaredResidualSumCalculator(fitModel)
                )
            );
        }
    }
}
