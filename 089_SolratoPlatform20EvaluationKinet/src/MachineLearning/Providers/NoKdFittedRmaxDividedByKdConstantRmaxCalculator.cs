/*
 * A calculator that returns null for any series.
 */
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers
{
    internal sealed class NoKdFittedRmaxDividedByKdConstantRmaxCalculator : IKdFittedRmaxDividedByKdConstantRmaxCalculator
    {
        /// <summary>
        /// The private constructor makes this shared Instance the only object of the type, and the
        /// type has no fields.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "The type is immutable.")]
        public static readonly IKdFittedRmaxDividedByKdConstantRmaxCalculator Instance =
            new NoKdFittedRmaxDividedByKdConstantRmaxCalculator();

        private NoKdFittedRmaxDividedByKdConstantRmaxCalculator()
        {
        }

        public double? Calculate(SeriesModel seriesModel)
        {
            return null;
        }
    }
}
