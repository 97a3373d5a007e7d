using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Exceptions
{
    /// <summary>
    /// exception related to the machine learning.
    /// </summary>
    public sealed class MachineLearningException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MachineLearningException" /> class.
        /// </summary>
        /// <param name="exceptionType">Type of the exception.</param>
        /// <param name="innerException">The inner exception.</param>
        public MachineLearningException(MachineLearningExceptionType exceptionType, Exception innerException)
            : base(CreateMessage(exceptionType), innerException)
        {
        }

        /// <summary>
        /// An exception type with no entry in MessageMap falls back to an empty message rather than
        /// throwing, so adding an enum value without a map entry still constructs.
        /// </summary>
        private static string CreateMessage(MachineLearningExceptionType exceptionType) =>
            MessageMap.TryGetValue(exceptionType, out string? message) ? message : string.Empty;

        /// <summary>
        /// Declared after CreateMessage, but static field initializers run before the constructor
        /// body, so the map is ready when base(...) calls CreateMessage.
        /// </summary>
        private static readonly IReadOnlyDictionary<MachineLearningExceptionType, string> MessageMap =
            new Dictionary<MachineLearningExceptionType, string>
            {
                { MachineLearningExceptionType.None, string.Empty },
                { MachineLearningExceptionType.PredictionModelNotCompatible, "The prediction model is not compatible with the software." }
            };
    }
}
