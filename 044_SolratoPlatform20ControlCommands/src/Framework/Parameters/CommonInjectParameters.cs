/*
 * Supplies default value ranges and builder shortcuts for parameters common to inject rows. The
 * ranges are converted once, at type initialization, from the shared ParameterRanges defaults into
 * ParameterRange. Each extension method registers one per-channel parameter on an
 * IInjectParameterBuilder by pairing a parameter id with a variable source, a validator for the
 * value and a transform. The numeric parameters are typed string and double? and are parsed with
 * the current culture. They are checked against the supplied range both while parsing and on the
 * value. The solution parameters pass values through unchanged.
 */
using Solrato.Platform16.Common.Validation.DefaultRanges;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Converters;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    public static class CommonInjectParameters
    {
        public static ParameterRange DefaultConcentrationParameterRange { get; } = CreateParameterRange(ParameterRanges.DefaultConcentrationRange);

        public static ParameterRange DefaultDilutionParameterRange { get; } = CreateParameterRange(ParameterRanges.DefaultDilutionRange);

        public static ParameterRange DefaultMolecularWeightParameterRange { get; } = CreateParameterRange(ParameterRanges.DefaultMolecularWeightRange);

        public static ParameterRange DefaultStabilizationPeriodParameterRange { get; } = CreateParameterRange(ParameterRanges.DefaultStabilizationPeriodRange);

        public static ParameterRange DefaultCustomParameterRange { get; } = CreateParameterRange(ParameterRanges.DefaultCustomParameterRange);

        /// <summary>
        /// The overloads for double and int ranges keep only Min and Max.
        /// </summary>
        private static ParameterRange CreateParameterRange(Range<double> range)
        {
            return new ParameterRange(range.Min, range.Max);
        }

        private static ParameterRange CreateParameterRange(Range<int> range)
        {
            return new ParameterRange(range.Min, range.Max);
        }

        /// <summary>
        /// Null is allowed, and a non-null value outside MinReal..MaxReal fails validation. Parsing
        /// uses the current culture, so the decimal separator follows the user's settings.
        /// DoubleRangeParsingOptional applies the same bounds while parsing text.
        /// </summary>
        public static IParameterToken<string, double?> MolecularWeight(this IInjectParameterBuilder injectBuilder, ParameterRange molecularWeightRange)
        {
            return injectBuilder.PerChannel(
                ParameterIds.MolecularWeight,
                VariableSources.MolecularWeight,
                Validators.AllowNull(Validators.InRange(molecularWeightRange.MinReal, molecularWeightRange.MaxReal)),
                ParameterTransform.WithValidation(StringOptionalDoubleConverter.CurrentCulture, Validators.DoubleRangeParsingOptional(molecularWeightRange.MinReal, molecularWeightRange.MaxReal)));
        }

        /// <summary>
        /// Built like MolecularWeight, with the dilution id, source and range.
        /// </summary>
        public static IParameterToken<string, double?> Dilution(this IInjectParameterBuilder injectBuilder, ParameterRange dilutionRange)
        {
            return injectBuilder.PerChannel(
                ParameterIds.Dilution,
                VariableSources.Dilution,
                Validators.AllowNull(Validators.InRange(dilutionRange.MinReal, dilutionRange.MaxReal)),
                ParameterTransform.WithValidation(StringOptionalDoubleConverter.CurrentCulture, Validators.DoubleRangeParsingOptional(dilutionRange.MinReal, dilutionRange.MaxReal)));
        }

        /// <summary>
        /// Built like MolecularWeight, with the concentration id, source and range.
        /// </summary>
        public static IParameterToken<string, double?> Concentration(this IInjectParameterBuilder injectBuilder, ParameterRange concentrationRange)
        {
            return injectBuilder.PerChannel(
                ParameterIds.Concentration,
                VariableSources.Concentration,
                Validators.AllowNull(Validators.InRange(concentrationRange.MinReal, concentrationRange.MaxReal)),
                ParameterTransform.WithValidation(StringOptionalDoubleConverter.CurrentCulture, Validators.DoubleRangeParsingOptional(concentrationRange.MinReal, concentrationRange.MaxReal)));
        }

        /// <summary>
        /// Registers under ParameterIds.Solution, the same id that Solution uses, but with the
        /// SolutionAndControl type and its validator. Identity passes values through without
        /// conversion.
        /// </summary>
        public static IParameterToken<SolutionAndControl, SolutionAndControl> SolutionWithControl(this IInjectParameterBuilder injectBuilder)
        {
            return injectBuilder.PerChannel(
                ParameterIds.Solution,
                VariableSources.SolutionWithControl,
                MbValidators.SolutionAndControlValidation,
                ParameterTransform.Identity<SolutionAndControl>());
        }

        /// <summary>
        /// Shares VariableSources.SolutionWithControl and the validator with SolutionWithControl,
        /// but is stored under the analyte solution id.
        /// </summary>
        public static IParameterToken<SolutionAndControl, SolutionAndControl> AnalyteSolutionWithControl(this IInjectParameterBuilder injectBuilder)
        {
            return injectBuilder.PerChannel(
                ParameterIds.AnalyteSolution,
                VariableSources.SolutionWithControl,
                MbValidators.SolutionAndControlValidation,
                ParameterTransform.Identity<SolutionAndControl>());
        }

        public static IParameterToken<Solution, Solution> Solution(this IInjectParameterBuilder injectBuilder)
        {
            return injectBuilder.PerChannel(
                ParameterIds.Solution,
                VariableSources.Solution,
                MbValidators.SolutionValidation,
                ParameterTransform.Identity<Solution>());
        }
    }
}
