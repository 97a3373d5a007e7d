namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>
    /// EvaluationService creation factory.
    /// </summary>
    public interface IEvaluationServiceFactory
    {
        /// <summary>
        /// Creates a new EvaluationService using the given configuration.
        /// </summary>
        /// <param name="connectionString">The connection string for the data repository.</param>
        /// <returns>The created EvaluationService</returns>
        EvaluationService CreateNewEvaluationService(string connectionString);
    }
}
