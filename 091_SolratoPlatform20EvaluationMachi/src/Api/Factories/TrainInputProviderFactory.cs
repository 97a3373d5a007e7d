using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using Solrato.Platform20.Evaluation.MachineLearning.Component.Helpers;
using Solrato.Platform20.Evaluation.MachineLearning.Component.Providers;

namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Factories
{
    /// <summary>
    /// Provides methods for creating train input providers
    /// </summary>
    public static class TrainInputProviderFactory
    {
        /// <summary>
        /// Creates the memory based train input provider.
        /// </summary>
        /// <returns></returns>
        public static ITrainInputProvider CreateMemoryBased()
        {
            // This overload uses the no-op log handler, so the provider logs nothing.
            return new MemoryBasedTrainInputProvider(NoMachineLearningLogHandler.Instance);
        }

        /// <summary>
        /// Creates the memory based train input provider.
        /// </summary>
        /// <param name="logHandler">The log handler.</param>
        /// <returns></returns>
        public static ITrainInputProvider CreateMemoryBased(IMachineLearningLogHandler logHandler)
        {
            // Points are kept only in memory and are lost when the provider is dropped unless
            // exported as byte arrays first.
            return new MemoryBasedTrainInputProvider(logHandler);
        }
    }
}
