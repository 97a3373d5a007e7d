/*
 * Null-object log handler: its shared Instance hands out the no-op logger for every type, so code
 * can log without checking for a configured handler.
 */
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using System;

namespace Solrato.Platform20.Evaluation.MachineLearning.Component.Helpers
{
    internal sealed class NoMachineLearningLogHandler : IMachineLearningLogHandler
    {
        /// <summary>
        /// Private so that Instance is the only object of this type.
        /// </summary>
        private NoMachineLearningLogHandler()
        {
        }

        public static readonly IMachineLearningLogHandler Instance = new NoMachineLearningLogHandler();

        public IMachineLearningLogger GetLogger(Type type)
        {
            return NoMachineLearningLogger.Instance;
        }
    }
}
