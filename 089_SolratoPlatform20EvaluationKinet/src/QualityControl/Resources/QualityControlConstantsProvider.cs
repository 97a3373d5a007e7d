/*
 * Looks up the quality-control limit set for an instrument type from a fixed table that is built
 * once per process.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Resources
{
    /// <summary>
    /// Maps each instrument type to its limit set; NotSupported falls back to the 8K limits, and T200
    /// and S200 share one set.
    /// </summary>
    internal static class QualityControlConstantsProvider
    {
        /// <summary>
        /// Each entry is a single shared instance returned on every lookup; T200 and S200 hold
        /// separate instances of the same class, with identical values.
        /// </summary>
        private static readonly Dictionary<InstrumentType, IQualityControlConstants> Constants =
            new Dictionary<InstrumentType, IQualityControlConstants>
            {
                { InstrumentType.Solrato8K, new QualityControlConstants8K() },
                { InstrumentType.SolratoT100, new QualityControlConstantsT100() },
                { InstrumentType.SolratoT200, new QualityControlConstantsT200AndS200() },
                { InstrumentType.SolratoS200, new QualityControlConstantsT200AndS200() },
                { InstrumentType.NotSupported, new QualityControlConstants8K() }
            };

        /// <summary>
        /// Returns null rather than throwing for any instrument type missing from the table, so
        /// callers must check the result.
        /// </summary>
        public static IQualityControlConstants GetConstantsIfExists(InstrumentType instrumentType)
        {
            if (!Constants.TryGetValue(instrumentType, out var constants))
                return null;

            return constants;
        }
    }
}
