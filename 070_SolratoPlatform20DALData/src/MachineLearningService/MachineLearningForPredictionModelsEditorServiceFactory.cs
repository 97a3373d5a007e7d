/*
 * Hands out a new MachineLearningService on each call for the prediction models editor; the two
 * methods differ only in the proxy creation flag they pass.
 */
namespace Solrato.Platform20.DAL.Data.MachineLearningService
{
	public sealed class MachineLearningForPredictionModelsEditorServiceFactory : IMachineLearningForPredictionModelsEditorServiceFactory
	{
		public IMachineLearningForPredictionModelsEditorService Create(string connectionString)
		{
			return new MachineLearningService(connectionString, proxyCreationEnabled: true);
		}

		/// <summary>
		/// Same construction as Create except that proxy creation is switched off.
		/// </summary>
		public IMachineLearningForPredictionModelsEditorService CreateWithProxyCreationDisabled(string connectionString)
		{
			return new MachineLearningService(connectionString, proxyCreationEnabled: false);
		}
	}
}
