/*
 * Lists the five VariablesType values treated as analyte-like: SingleCycleKinetics, Aba, DualA,
 * DualB and Analyte itself. Other code can test membership against this shared static list.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Resources
{
	public static class SimilarInjections
	{
		/// <summary>
		/// Exposed as a read-only collection, so callers see only enumeration, Count and
		/// Contains-style use through LINQ.
		/// </summary>
		[SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
		public static readonly IReadOnlyCollection<VariablesType> TypesSimilarToAnalyte = new List<VariablesType>
		{
			VariablesType.SingleCycleKinetics,
			VariablesType.Aba,
			VariablesType.DualA,
			VariablesType.DualB,
			VariablesType.Analyte
		};
	}
}
