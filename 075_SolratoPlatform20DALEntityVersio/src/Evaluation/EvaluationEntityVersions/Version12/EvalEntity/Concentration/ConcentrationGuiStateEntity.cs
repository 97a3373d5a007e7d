/*
 * Holds eight visibility flags for a concentration item's panes and overlays, adding a parameters
 * flag to those of the plot GUI state; all are false until set.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration
{
	public class ConcentrationGuiStateEntity
	{
		public bool IsSettingsVisible { get; set; }
		public bool IsThumbnailsVisible { get; set; }
		public bool IsParametersVisible { get; set; }
		public bool IsPlotsVisible { get; set; }
		public bool IsSensorgramsVisible { get; set; }
		public bool IsTableVisible { get; set; }
		public bool IsExcludedDataShown { get; set; }
		public bool IsCurveMarkersShown { get; set; }
	}
}
