using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
	/// <summary>
	/// User defined variable type.
	/// </summary>
	public enum UserDefinedVariableType
	{
		/// <summary>
		/// Tells whether a variable carries text or a float value.
		/// </summary>
		String,
		Float
	}
}
