using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models
{
	/// <summary>
	/// How blank can subtraction be done.
	/// </summary>
	public enum CurveSubtractionMode
	{
		/// <summary>
		/// NoSubtraction is the first member and so the default value.
		/// </summary>
		NoSubtraction,
		SubtractBlankDefinition,
		SubtractCycle,
	}
}
