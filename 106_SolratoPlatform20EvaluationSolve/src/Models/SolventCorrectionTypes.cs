/*
 * Lists the cycle step purposes and injection types that solvent correction may work on.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models
{
	internal static class SolventCorrectionTypes
	{
		/// <summary>
		/// The eight step purposes whose cycles count as correctable. Any purpose not listed here
		/// is excluded.
		/// </summary>
		public static readonly CycleDataModel.StepPurposeDataModelType[] CorrectableTypes =
			{
				CycleDataModel.StepPurposeDataModelType.Startup,
				CycleDataModel.StepPurposeDataModelType.Analysis,
				CycleDataModel.StepPurposeDataModelType.RmaxControl,
				CycleDataModel.StepPurposeDataModelType.ChannelNormalization,
				CycleDataModel.StepPurposeDataModelType.Conditioning,
				CycleDataModel.StepPurposeDataModelType.General,
				CycleDataModel.StepPurposeDataModelType.Immobilization,
				CycleDataModel.StepPurposeDataModelType.Calibration
			};

		/// <summary>
		/// Holds only the injection types with a binding phase.
		/// </summary>
		public static readonly IReadOnlyCollection<InjectionDataModelType> CorrectableInjectTypes = new[]
			{
				InjectionDataModelType.Analyte,
				InjectionDataModelType.SingleCycleKinetics,
				InjectionDataModelType.Aba,
				InjectionDataModelType.Dual
			};
	}
}
