/*
 * No-op logger singleton: IsDebugEnabled is false, so callers that check it skip their debug work,
 * and Debug discards whatever it is given.
 */
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;

namespace Solrato.Platform20.Evaluation.MachineLearning.Component.Helpers
{
    internal sealed class NoMachineLearningLogger : IMachineLearningLogger
    {
        private NoMachineLearningLogger()
        {
        }

        public static readonly IMachineLearningLogger Instance = new NoMachineLearningLogger();

        public bool IsDebugEnabled => false;

        public void Debug(object message)
        {
        }
    }
}
