namespace Solrato.Platform20.DAL.Data.MachineLearningService
{
    /// <summary>
    /// Provides the root access points into the data service component for the set of machine learning related services used by
    /// the machine learning UI in the desktop prediction tool.
    /// </summary>
    /// <remarks>
    /// This service is dedicated for prediction models workbench in Connect.
    /// The counterpart is other machine learning service that is dedicated for evaluation items.
    /// </remarks>
    public interface IMachineLearningForPredictionModelsEditorServiceFactory
    {
        /// <summary>
        /// Creates a new machine learning service that is dedicated for prediction models workbench using the given connection string.
        /// The resulting service is not stateful. Instances may be re-used by multiple threads. No specific thread affinity is recommended.
        /// </summary>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        IMachineLearningForPredictionModelsEditorService Create(string connectionString);

        /// <summary>
        /// Creates a new machine learning service that is dedicated for prediction models workbench using the given connection string.
        /// </summary>
        /// <remarks>
        /// If(!!!) you know what you do and understand the side effects of having LAZY proxies disabled in the service layer, you may disable them using this method.
        /// If you pass objects around you may easily get NULL references when trying to navigate the model that suddenly contains NULL reference instead of actual data.
        /// The point is that any instance and properties are not guaranteed to contain data since any child entities might be lazy loaded on demand by default.
        /// This could cause problems in non trivial apps with more complex passing of information.
        /// The resulting service is not stateful. Instances may be re-used by multiple threads. No specific thread affinity is recommended.
        /// </remarks>
        /// <param name="connectionString">The connection string for the data repository.</param>
        /// <returns>A data service using given configuration.</returns>
        IMachineLearningForPredictionModelsEditorService CreateWithProxyCreationDisabled(string connectionString);
    }
}
