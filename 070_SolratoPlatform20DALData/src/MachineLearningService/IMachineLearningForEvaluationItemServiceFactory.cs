namespace Solrato.Platform20.DAL.Data.MachineLearningService
{
    /// <summary>
    /// Provides the root access points into the data service component for the set of machine learning related services dedicated for evaluation items.
    /// </summary>
    public interface IMachineLearningForEvaluationItemServiceFactory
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
        /// Creates a new machine learning service that is dedicated for evaluation items using the given connection string.
        /// The resulting service is not stateful. Instances may be re-used by multiple threads. No specific thread affinity is recommended.
        /// </summary>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        IMachineLearningForEvaluationItemService Create(string connectionString);
    }
}
