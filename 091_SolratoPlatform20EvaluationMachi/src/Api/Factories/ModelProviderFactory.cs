using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using Solrato.Platform20.Evaluation.MachineLearning.Component.Providers;

namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Factories
{
    /// <summary>
    /// Provides methods for creating model providers
    /// </summary>
    public static class ModelProviderFactory
    {
        /// <summary>
        /// Creates the memory based model provider.
        /// </summary>
        /// <returns></returns>
        public static IModelProvider CreateMemoryBased()
        {
            // Models held here live only as long as this instance; nothing is written to disk.
            return new MemoryBasedModelProvider();
        }
    }
}
