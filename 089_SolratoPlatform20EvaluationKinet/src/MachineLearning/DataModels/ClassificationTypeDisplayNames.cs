/*
 * Turns each ClassificationType value into the label shown for it, by lookup in a fixed map;
 * values are mapped as they stand, so NoBinding, for example, shows as "Low binding".
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;

public static class ClassificationTypeDisplayNames
{
	private static readonly IReadOnlyDictionary<ClassificationType, string> Map = new Dictionary<ClassificationType, string>
	{
		{ ClassificationType.Atypical, "Atypical/Artifact" },
		{ ClassificationType.BaselineDifference, "Baseline difference" },
		{ ClassificationType.BindingToReference, "Binding to reference" },
		{ ClassificationType.ConcentrationsAboveKD, "Concentrations above KD" },
		{ ClassificationType.ConcentrationBelowKD, "Concentrations below KD" },
		{ ClassificationType.ConstantRmax, "Constant Rmax" },
		{ ClassificationType.LargeOffset, "Large offset" },
		{ ClassificationType.NoBinding, "Low binding" },
		{ ClassificationType.SolventCorrectionIssue, "Solvent correction issue" },
		{ ClassificationType.SubStoichiometric, "Sub stoichiometric" },
		{ ClassificationType.SuperStoichiometric, "Super stoichiometric" },
		{ ClassificationType.TooFewConcentrations, "Too few concentrations" },
		{ ClassificationType.PoorFit, "Poor fit" }
	};

	/// <summary>
	/// The dictionary indexer throws KeyNotFoundException for any value without an entry in Map,
	/// such as an integer cast to the enum, so a new enum member needs an entry here.
	/// </summary>
	public static string ToDisplayName(this ClassificationType classification)
	{
		return Map[classification];
	}
}
