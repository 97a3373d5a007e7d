using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    /// <summary>
    /// Specifies the ability to signal that the Evaluation has changed.
    /// </summary>
    public interface IEvaluationChangedNotifier
    {
        /// <summary>
        /// Occurs when the evaluation has changed.
        /// </summary>
        event EventHandler EvaluationChanged;
    }
}
