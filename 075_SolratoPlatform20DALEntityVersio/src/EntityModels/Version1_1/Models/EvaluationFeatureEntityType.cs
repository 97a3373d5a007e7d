/*
 * Byte-backed evaluation feature kinds, from Base at 0 to VariableEditorFeatureValue at 5, in
 * declaration order.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
	public enum EvaluationFeatureEntityType : byte
	{
		Base,
		FitModelFeatureValue,
		FitModelFitOptionFeatureValue,
		PlotFeatureValue,
		SensorgramFeatureValue,
		VariableEditorFeatureValue
	}
}
