using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models
{
	/// <summary>
	/// Cycle step purposes and injection types that solvent correction applies to.
	/// </summary>
	internal static class SolventCorrectionTypes
	{
		public static readonly CycleDataModel.StepPurposeDataModelType[] CorrectableTypes =
			{
				CycleDataModel.StepPurposeDataModelType.Regeneration,
				CycleDataModel.StepPurposeDataModelType.Regeneration2,
				CycleDataModel.StepPurposeDataModelType.NormalCycle,
				CycleDataModel.StepPurposeDataModelType.CaptureInject,
				CycleDataModel.StepPurposeDataModelType.Capture,
				CycleDataModel.StepPurposeDataModelType.Capture2,
				CycleDataModel.StepPurposeDataModelType.Capture3,
				CycleDataModel.StepPurposeDataModelType.Capture4
			};

		/// <summary>
		/// Holds only the regeneration, normal and capture-inject injection types. The capture-only
		/// step purposes have no counterpart here.
		/// </summary>
		public static readonly IReadOnlyCollection<InjectionDataModelType> CorrectableInjectTypes = new[]
			{
				InjectionDataModelType.Regeneration,
				InjectionDataModelType.Regeneration2,
				InjectionDataModelType.NormalCycle,
				InjectionDataModelType.CaptureInject
			};
	}
}
