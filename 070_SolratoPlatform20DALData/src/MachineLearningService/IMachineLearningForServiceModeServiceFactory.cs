namespace Solrato.Platform20.DAL.Data.MachineLearningService
{
    /// <summary>
    /// Provides the root access points into the data service component for the set of machine learning related services.
    /// </summary>
    public interface IMachineLearningForServiceModeServiceFactory
    {
        /// <summary>
        /// Gets a version tag for all services provided by this factory.
        /// When this number changes, the service version can no longer be backwards compatible and previous
        /// implementations must be removed, including the previous versions of this interface.
        /// The factory itself is version agnostic in relation to this service sub-system which it helps to create
        /// and the number is primarly intended to help a consuming client to detect if it operates against a
        /// proper implementation of this sub-system or if the version is deprecated and contains no implementation.
        /// </summary>
        int CompatibilityVersion { get; }

        /// <summary>
        /// Creates a new machine learning service that using the given connection string.
        /// The resulting service is not stateful. Instances may be re-used by multiple threads. No specific thread affinity is recommended.
        /// </summary>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        IMachineLearningForServiceModeService Create(string connectionString);

        /// <summary>
        /// Creates a new machine learning service that using the given connection string.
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
