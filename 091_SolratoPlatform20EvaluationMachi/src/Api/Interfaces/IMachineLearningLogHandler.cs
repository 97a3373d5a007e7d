using System;

namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces
{
    /// <summary>
    /// Represents a machine learning log handler.
    /// </summary>
    public interface IMachineLearningLogHandler
    {
        /// <summary>
        /// Gets a logger for type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        IMachineLearningLogger GetLogger(Type type);
    }
}
