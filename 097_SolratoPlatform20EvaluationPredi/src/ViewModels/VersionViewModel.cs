/*
 * Holds an immutable description of one model version. It keeps the model id and version number,
 * formats the number for display on each read, and builds the tooltip once in the constructor.
 */
using System;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel;

namespace Solrato.Platform20.Evaluation.PredictionModelsEditor.ViewModels
{
	public sealed class VersionViewModel
	{
		public Guid PredictionModelId { get; }
		public int VersionNumber { get; }
		public string Version => Formatter.FormatInteger(VersionNumber);
		public string ToolTip { get; }

		public VersionViewModel(Guid predictionModelId, int versionNumber, DateTimeOffset createdDate, string createdByUser,
			string comment)
		{
			PredictionModelId = predictionModelId;
			VersionNumber = versionNumber;
			// The tooltip is computed only here, from the creation date, user and comment, so it
			// is fixed for the lifetime of the object.
			ToolTip = ModelVersionSettingViewModel.CreateToolTip(createdDate, createdByUser, comment);
		}
	}
}
