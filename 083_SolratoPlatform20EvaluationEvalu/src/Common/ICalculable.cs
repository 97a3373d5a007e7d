using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Common
{
    /// <summary>
    /// Provides a value for visual controls.
    /// </summary>
    public interface ICalculable
    {
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        Nullable<double> CalculableValue { get; }
    }
}
