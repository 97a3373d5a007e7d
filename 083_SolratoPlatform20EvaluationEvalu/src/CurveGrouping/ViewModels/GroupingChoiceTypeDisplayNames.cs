using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels
{
	/// <summary>
	/// Display names for grouping choices; a choice type missing from Names throws
	/// KeyNotFoundException on lookup.
	/// </summary>
	public static class GroupingChoiceTypeDisplayNames
	{
		public static string ToDisplayName(GroupingChoiceType choiceType) => Names[choiceType];

		/// <summary>
		/// Gives "&lt;injection&gt; (&lt;choice name&gt;)", e.g. an injection shown as "Sample 1"
		/// with Cycle gives "Sample 1 (Cycle)".
		/// </summary>
		public static string ToDisplayName(InjectionTypeAndIndexModel injectionTypeAndIndex, GroupingChoiceType choiceType) =>
			injectionTypeAndIndex + " (" + ToDisplayName(choiceType) + ")";

		/// <summary>
		/// Adds the variable key after the choice name, e.g. "Sample 1 (User defined variable:
		/// pH)".
		/// </summary>
		public static string ToDisplayName(InjectionTypeAndIndexModel injectionTypeAndIndex, string userDefinedVariableKey, GroupingChoiceType choiceType) =>
			injectionTypeAndIndex + " (" + ToDisplayName(choiceType) + ": " + userDefinedVariableKey + ")";

		/// <summary>
		/// Some labels differ from the enum names: Channel shows as "Flow cell", ChannelNumber as
		/// "Channel", Analyte as "Ligand" and AllCurves as "All sensorgrams".
		/// </summary>
		private static readonly Dictionary<GroupingChoiceType, string> Names = new Dictionary<GroupingChoiceType, string>
		{
			{GroupingChoiceType.AllCurves, "All sensorgrams"},
			{GroupingChoiceType.Run, "Run"},
			{GroupingChoiceType.AnalysisStepPurpose, "Analysis step purpose"},
			{GroupingChoiceType.AnalysisStepName, "Analysis step name"},
			{GroupingChoiceType.Temperature, "Temperature"},
			{GroupingChoiceType.SensorgramType, "Sensorgram type"},
			{GroupingChoiceType.Channel, "Flow cell"},
			{GroupingChoiceType.ChannelNumber, "Channel"},
			{GroupingChoiceType.ChannelVsChannel, "Channel vs channel"},
			{GroupingChoiceType.Cycle, "Cycle"},
			{GroupingChoiceType.ImmobilizedLigand, "Immobilized ligand"},

			{GroupingChoiceType.Solution, "Solution"},
			{GroupingChoiceType.SolutionConcentration, "Concentration"},
			{GroupingChoiceType.ContactTime, "Contact time"},
			{GroupingChoiceType.DissociationTime, "Dissociation time"},
			{GroupingChoiceType.FlowRate, "Flow rate"},
			{GroupingChoiceType.MolecularWeight, "Molecular weight"},
			{GroupingChoiceType.Analyte, "Ligand"},
			{GroupingChoiceType.ControlType, "Control type"},
			{GroupingChoiceType.FlankingSolution, "Flanking solution"},
			{GroupingChoiceType.PreAnalyteContactTime, "Pre-analyte contact time"},

			{GroupingChoiceType.MixSolution, "Mix solution"},
			{GroupingChoiceType.MixFraction, "Mix fraction"},
			{GroupingChoiceType.Dilution, "Dilution"},

			{GroupingChoiceType.UserDefinedVariable, "User defined variable"},

			{GroupingChoiceType.SolutionA, "Solution A"},
			{GroupingChoiceType.SolutionConcentrationA, "Concentration A"},
			{GroupingChoiceType.MolecularWeightA, "Molecular weight A"},
			{GroupingChoiceType.ContactTimeA, "Contact time A"},
			{GroupingChoiceType.ControlTypeA, "Control type A"},

			{GroupingChoiceType.ControlTypeB, "Control type B"},
			{GroupingChoiceType.ContactTimeB, "Contact time B"},
			{GroupingChoiceType.SolutionB, "Solution B"},
			{GroupingChoiceType.SolutionConcentrationB, "Concentration B"},
			{GroupingChoiceType.MolecularWeightB, "Molecular weight B"},
		};
	}
}
