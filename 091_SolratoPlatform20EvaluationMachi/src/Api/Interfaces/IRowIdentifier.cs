using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces
{
    /// <summary>
    /// Defines the properties needed to identify a row.
    /// </summary>
    public interface IRowIdentifier
    {
        /// <summary>
        /// Gets the values to calculate the row ID from.
        /// </summary>
        IReadOnlyList<string> Values { get; }
    }
}
