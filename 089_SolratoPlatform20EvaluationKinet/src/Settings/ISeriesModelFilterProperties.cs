using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    /// <summary>
    /// Properties of a <see cref="SeriesModel"/> that are used for visibility.
    /// </summary>
    public interface ISeriesModelFilterProperties
    {
        /// <summary>
        /// Only these two properties are needed by the visibility filters, so providers can filter
        /// any type that implements them.
        /// </summary>
        AcceptanceState AcceptanceState { get; }

        /// <summary>
        /// One series may carry several classifications.
        /// </summary>
        IEnumerable<ClassificationType> Classifications { get; }
    }
}
