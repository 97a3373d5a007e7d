/*
 * Creates a MachineLearningService with proxy creation enabled for evaluation item callers, and
 * reports compatibility version 1.
 */
namespace Solrato.Platform20.DAL.Data.MachineLearningService
{
	public sealed class MachineLearningForEvaluationItemServiceFactory : IMachineLearningForEvaluationItemServiceFactory
	{
		public int CompatibilityVersion => 1;

		public IMachineLearningForEvaluationItemService Create(string connectionString)
		{
			return new MachineLearningService(connectionString, proxyCreationEnabled: true);
		}
	}
}
