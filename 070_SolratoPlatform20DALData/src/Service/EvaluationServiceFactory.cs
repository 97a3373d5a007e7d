/*
 * Creates an EvaluationService for a given connection string, a new instance on each call.
 */
namespace Solrato.Platform20.DAL.Data.Service
{
    public class EvaluationServiceFactory : IEvaluationServiceFactory
    {
        public EvaluationService CreateNewEvaluationService(string connectionString)
        {
            return new EvaluationService(connectionString);
        }
    }
}
