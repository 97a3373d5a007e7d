/*
 * Wraps a platform ILogger behind IMachineLearningLogger, passing the debug-enabled flag and debug
 * messages through unchanged.
 */
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model
{
    internal sealed class MachineLearningLogger : IMachineLearningLogger
    {
        private readonly Solrato.Platform20.Common.Logging.ILogger _logger;

        public MachineLearningLogger(Solrato.Platform20.Common.Logging.ILogger logger)
        {
            _logger = logger;
        }

        public bool IsDebugEnabled => _logger.IsDebugEnabled;

        public void Debug(object message)
        {
            _logger.Debug(message);
        }
    }
}
