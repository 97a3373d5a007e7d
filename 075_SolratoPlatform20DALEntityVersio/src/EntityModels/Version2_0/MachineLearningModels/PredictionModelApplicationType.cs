/*
 * Prediction model uses: Default is 0, BindingLevelScreen 1, AffinityScreen 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_0.MachineLearningModels
{
	public enum PredictionModelApplicationType
	{
		Default,
		BindingLevelScreen,
		AffinityScreen
	}
}
