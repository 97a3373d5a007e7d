/*
 * Maps each listed instrument type to its fixed set of Ka and Kd quality-control limits and
 * returns that set on request. The table is built once in the static initializer and is only read
 * afterwards. An instrument type missing from the table yields null instead of an exception.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InstrumentConfiguration.Kinetics
{
    public static class QualityControlConstantsProvider
    {
        /// <summary>
        /// Paired instrument types map to the same struct type, so Solrato8K and Solrato8KPlus get
        /// identical limits. Each entry is a separately boxed default value, which is enough
        /// because these structs have no fields.
        /// </summary>
        private static readonly Dictionary<InstrumentType, IQualityControlConstants> Constants =
            new Dictionary<InstrumentType, IQualityControlConstants>
            {
                { InstrumentType.Solrato8K, default(QualityControlConstants8KAnd8KPlus) },
                { InstrumentType.SolratoT100, default(QualityControlConstantsT100) },
                { InstrumentType.SolratoT200, default(QualityControlConstantsT200) },
                { InstrumentType.SolratoS200, default(QualityControlConstantsS200) },
                { InstrumentType.Solrato8KPlus, default(QualityControlConstants8KAnd8KPlus) },
                { InstrumentType.Solrato1K, default(QualityControlConstants1KAnd1KPlus) },
                { InstrumentType.Solrato1KPlus, default(QualityControlConstants1KAnd1KPlus) },
                { InstrumentType.Solrato1SPlus, default(QualityControlConstants1SPlus) }
            };

        /// <summary>
        /// Callers must handle null, which is returned for any InstrumentType value not listed in
        /// the table.
        /// </summary>
        public static IQualityControlConstants GetConstantsIfExists(InstrumentType instrumentType)
        {
            return Constants.TryGetValue(instrumentType, out var constants) ? constants : null;
        }
    }
}
