/*
 * Creates a new MachineLearningService per call for service mode callers; the two methods differ
 * in the proxy creation flag they pass and in the interface they return.
 */
namespace Solrato.Platform20.DAL.Data.MachineLearningService
{
	public sealed class MachineLearningForServiceModeServiceFactory : IMachineLearningForServiceModeServiceFactory
	{
		public int CompatibilityVersion => 1;

		public IMachineLearningForServiceModeService Create(string connectionString)
		{
			return new MachineLearningService(connectionString, proxyCreationEnabled: true);
		}

		/// <summary>
		/// Returns the editor-facing interface, not the service-mode one, over a service built with
		/// proxy creation switched off.
		/// </summary>
		public IMachineLearningForPredictionModelsEditorService CreateWithProxyCreationDisabled(string connectionString)
		{
			return new MachineLearningService(connectionString, proxyCreationEnabled: false);
		}
	}
}
