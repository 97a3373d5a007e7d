using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Common
{
    /// <summary>
    ///     Interface used for binding in views
    /// </summary>
    public interface IValueWithSymbol
    {
        /// <summary>
        /// Null means there is no value to show; Symbol is shown together with it.
        /// </summary>
        Nullable<double> Value { get; }
        String Symbol { get; }
    }
}
