/*
 * Adapts the platform ILogHandler to IMachineLearningLogHandler: each GetLogger call fetches the
 * platform logger for the type and wraps it in a new MachineLearningLogger.
 */
using System;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model
{
    public sealed class MachineLearningLogHandler : IMachineLearningLogHandler
    {
        private readonly ILogHandler _logHandler;

        public MachineLearningLogHandler(ILogHandler logHandler)
        {
            _logHandler = logHandler;
        }

        public IMachineLearningLogger GetLogger(Type type)
        {
            return new MachineLearningLogger(_logHandler.GetLogger(type));
        }
    }
}
