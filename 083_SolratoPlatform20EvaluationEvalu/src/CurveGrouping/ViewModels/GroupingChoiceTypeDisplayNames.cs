/*
 * Turns grouping choice types into user-facing labels. Injection-bound choices get a label
 * prefixed by the injection's text, with the choice label and, for user-defined variables, the
 * variable key in parentheses. Every lookup goes through the Names table.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels
{
	/// <summary>
	/// A new GroupingChoiceType value needs an entry in Names; without one, every overload throws
	/// KeyNotFoundException for it.
	/// </summary>
	public static class GroupingChoiceTypeDisplayNames
	{
		/// <summary>
		/// The dictionary indexer throws for a type missing from Names rather than returning a
		/// fallback.
		/// </summary>
		public static string ToDisplayName(GroupingChoiceType choiceType) => Names[choiceType];

		/// <summary>
		/// The injection is converted to text by string concatenation. For example, injection text
		/// "I2" with ConcentrationGroupingChoice gives "I2 (Concentration)".
		/// </summary>
		public static string ToDisplayName(InjectionTypeAndIndexModel injectionTypeAndIndex, GroupingChoiceType choiceType) =>
			injectionTypeAndIndex + " (" + ToDisplayName(choiceType) + ")";

		/// <summary>
		/// For example, injection text "I2", key "pH" and UserDefinedVariableGroupingChoice give
		/// "I2 (User defined variable: pH)".
		/// </summary>
		public static string ToDisplayName(InjectionTypeAndIndexModel injectionTypeAndIndex, string userDefinedVariableKey, GroupingChoiceType choiceType) =>
			injectionTypeAndIndex + " (" + ToDisplayName(choiceType) + ": " + userDefinedVariableKey + ")";

		/// <summary>
		/// Some labels differ from the enum names: CurveType shows as "Sensorgram type",
		/// ChannelByChannel as "Channel vs channel" and AllCurves as "All sensorgrams".
		/// </summary>
		private static readonly Dictionary<GroupingChoiceType, string> Names = new Dictionary<GroupingChoiceType, string>
		{
			{GroupingChoiceType.AllCurvesGroupingChoice, "All sensorgrams"},
			{GroupingChoiceType.RunGroupingChoice, "Run"},
			{GroupingChoiceType.AnalysisStepPurposeGroupingChoice, "Analysis step purpose"},
			{GroupingChoiceType.AnalysisStepNameGroupingChoice, "Analysis step name"},
			{GroupingChoiceType.TemperatureGroupingChoice, "Temperature"},
			{GroupingChoiceType.CurveTypeGroupingChoice, "Sensorgram type"},
			{GroupingChoiceType.FlowCellGroupingChoice, "Flow cell"},
			{GroupingChoiceType.ChannelGroupingChoice, "Channel"},
			{GroupingChoiceType.ChannelByChannelGroupingChoice, "Channel vs channel"},
			{GroupingChoiceType.CycleGroupingChoice, "Cycle"},
			{GroupingChoiceType.ImmobilizedLigandGroupingChoice, "Immobilized ligand"},

			{GroupingChoiceType.SolutionGroupingChoice, "Solution"},
			{GroupingChoiceType.ConcentrationGroupingChoice, "Concentration"},
			{GroupingChoiceType.ContactTimeGroupingChoice, "Contact time"},
			{GroupingChoiceType.DissociationTimeGroupingChoice, "Dissociation time"},
			{GroupingChoiceType.FlowRateGroupingChoice, "Flow rate"},
			{GroupingChoiceType.MolecularWeightGroupingChoice, "Molecular weight"},
			{GroupingChoiceType.LigandGroupingChoice, "Ligand"},
			{GroupingChoiceType.ControlTypeGroupingChoice, "Control type"},
			{GroupingChoiceType.AbaFlankingSolutionGroupingChoice, "Flanking solution"},
			{GroupingChoiceType.AbaPreAnalyteContactTimeGroupingChoice, "Pre-analyte contact time"},

			{GroupingChoiceType.MixSolutionGroupingChoice, "Mix solution"},
			{GroupingChoiceType.MixFractionGroupingChoice, "Mix fraction"},
			{GroupingChoiceType.DilutionGroupingChoice, "Dilution"},

			{GroupingChoiceType.UserDefinedVariableGroupingChoice, "User defined variable"},

			{GroupingChoiceType.SolutionAGroupingChoice, "Solution A"},
			{GroupingChoiceType.ConcentrationAGroupingChoice, "Concentration A"},
			{GroupingChoiceType.MolecularWeightAGroupingChoice, "Molecular weight A"},
			{GroupingChoiceType.ContactTimeAGroupingChoice, "Contact time A"},
			{GroupingChoiceType.ControlTypeAGroupingChoice, "Control type A"},

			{GroupingChoiceType.ControlTypeBGroupingChoice, "Control type B"},
			{GroupingChoiceType.ContactTimeBGroupingChoice, "Contact time B"},
			{GroupingChoiceType.SolutionBGroupingChoice, "Solution B"},
			{GroupingChoiceType.ConcentrationBGroupingChoice, "Concentration B"},
			{GroupingChoiceType.MolecularWeightBGroupingChoice, "Molecular weight B"},
		};
	}
}
