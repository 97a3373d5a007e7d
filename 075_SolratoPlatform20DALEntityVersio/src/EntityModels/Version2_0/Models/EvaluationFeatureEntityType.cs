/*
 * Byte-backed feature kinds with explicit codes 0 to 8, so reordering the lines leaves each number
 * unchanged, and the next free code is 9.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_0.Models
{
	public enum EvaluationFeatureEntityType : byte
	{
		Base = 0,
		FitModelFeatureValue = 1,
		FitModelFitOptionFeatureValue = 2,
		PlotFeatureValue = 3,
		SensorgramFeatureValue = 4,
		VariableEditorFeatureValue = 5,
		ConcentrationFeatureValue = 6,
		EpitopeBinningFeatureValue = 7,
		InjectionFeatureValue = 8
	}
}
