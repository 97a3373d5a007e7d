/*
 * Provides a fixed list of predefined variable names as plain strings in alphabetical order.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Common.DisplayStrings
{
	public static class PredefinedVariableNames
	{
		#region Methods
		/// <summary>
		/// An array backs the list, and the field exposes it only as a read-only collection. "Flow
		/// rate" and "Flowrate" are separate entries, as are each base name and its A or B forms.
		/// </summary>
		[SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "The field is in fact immutable.")]
		public static readonly IReadOnlyCollection<string> Names = new[]
		{
			"Analysis step name",
			"Analysis step purpose",
			"Analyte contact time B",
			"Analyte solution",
			"Analyte solution B",
			"Channel",
			"Concentration",
			"Concentration A",
			"Concentration B",
			"Contact time",
			"Contact time A",
			"Contact time B",
			"Cycle",
			"Dilution",
			"Dissociation",
			"Dissociation time",
			"Flanking solution",
			"Flanking solution A",
			"Flow rate",
			"Flowrate",
			"Immobilized ligand",
			"Mix fraction",
			"Mix solution",
			"Mix with fraction",
			"Mix with solution",
			"Molecular weight",
			"Molecular weight A",
			"Molecular weight B",
			"Position A",
			"Position B",
			"Position mix",
			"Position mix with",
			"Position predip",
			"Post-analyte contact time",
			"Post-analyte contact time A",
			"Pre-analyte contact time",
			"Pre-analyte contact time A",
			"Run",
			"Solution",
			"Solution A",
			"Solution B"
		};

		#endregion
	}
}
