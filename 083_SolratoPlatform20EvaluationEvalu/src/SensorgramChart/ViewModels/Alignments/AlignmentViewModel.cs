using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels.Alignments
{
	public class AlignmentViewModel : PropertyChangedNotifier
	{
		public AlignmentModel Model { get; }

		public AlignmentType AlignmentType => Model.AlignmentType;
		public string DisplayName => AlignmentTypeDisplayStrings.DisplayString(Model.AlignmentType, false);
		
		public AlignmentViewModel( AlignmentModel model )
		{
			Model = model;
		}
	}

	/// <summary>
	/// Builds labels for the alignment choice lists; any type other than injection or report point alignment falls back to the
	/// "No ..." label.
	/// </summary>
	public static class AlignmentTypeDisplayStrings
	{
		public static string DisplayString(AlignmentType alignmentType, bool isNormalizeAlignment)
		{
			switch (alignmentType)
			{
				case AlignmentType.InjectionAlignment: return (isNormalizeAlignment ? "Normalize" : "Align") + " to injection event";
				case AlignmentType.ReportPointAlignment: return (isNormalizeAlignment ? "Normalize" : "Align") + " to report point";
			}
			return isNormalizeAlignment ? "No normalization" : "No alignment";
		}
	}

	public class NormalizeAlignmentViewModel : PropertyChangedNotifier
	{
		public AlignmentModel Model { get; }

		public AlignmentType AlignmentType => Model.AlignmentType;
		public string DisplayName => NormalizeAlignmentTypeDisplayStrings.DisplayString(Model.AlignmentType);

		public NormalizeAlignmentViewModel( AlignmentModel model )
		{
			Model = model;
		}
	}

	public static class NormalizeAlignmentTypeDisplayStrings
	{
		/// <summary>
		/// Only report point alignment maps to report point; every other type, no alignment
		/// included, shows as injection event, so a no-alignment choice needs another label source.
		/// </summary>
		public static string DisplayString(AlignmentType alignmentType)
		{
			return alignmentType == AlignmentType.ReportPointAlignment ? "Normalize to report point" : "Normalize to injection event";
		}
	}
}
