/*
 * Chooses the quality control calculator for a fit model. Affinity fits, and kinetics fits that do
 * not qualify, get the calculator that returns empty results. Only valid OneToOne kinetics fits on
 * an instrument type that has quality control constants get the full calculator.
 */
using System;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Calculators;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Models;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Resources;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Factories
{
    /// <summary>
    /// Quality control calculator factory.
    /// </summary>
    internal static class QualityControlCalculatorFactory
    {
        /// <summary>
        /// Creates a calculator for a <paramref name="fitModel" />.
        /// </summary>
        /// <param name="fitModel">A fit model in the application layer.</param>
        /// <param name="instrumentType">The instrument type.</param>
        /// <returns>The calculator.</returns>
        public static IQualityControlCalculator Create(FitModel fitModel, InstrumentType instrumentType)
        {
            // Type patterns do not match null, so a null model falls through to the
            // ArgumentException like any other unsupported type.
            switch (fitModel)
            {
                case FitModelAffinity _:
                    return new QualityControlNotValidCalculator();
                case FitModelKinetics fitModelKinetics:
                    return Create(fitModelKinetics, instrumentType);
            }

            throw new ArgumentException("Fit model type not supported.", nameof(fitModel));
        }

        private static IQualityControlCalculator Create(FitModelKinetics fitModel, InstrumentType instrumentType)
        {
            // The comparison is ordinal, so the settings identifier must equal OneToOne exactly,
            // including case.
            var isOneToOne = string.Equals(fitModel.Settings.Identifier, "OneToOne",
                StringComparison.Ordinal);

            // This is null when the instrument type has no quality control constants.
            var qualityControlConstants =
                QualityControlConstantsProvider.GetConstantsIfExists(instrumentType);
            // Full grading needs all three conditions. The full calculator wraps the series,
            // results and template parameters in a QualityControlFit.
            return !isOneToOne || !fitModel.Results.IsValid || qualityControlConstants == null
                ? new QualityControlNotValidCalculator()
                : new QualityControlCalculator(
                    new QualityControlFit(fitModel.Series, fitModel.Results, fitModel.Settings.TemplateParameters),
                    qualityControlConstants);
        }
    }
}
