using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces
{
    /// <summary>
    /// Provides the Features property
    /// </summary>
    public interface IFeaturesAsProperty
    {
        /// <summary>
        /// Gets the features.
        /// </summary>
        /// <value>
        /// The features.
        /// </value>
        IReadOnlyList<float> Features { get; }
    }
}
