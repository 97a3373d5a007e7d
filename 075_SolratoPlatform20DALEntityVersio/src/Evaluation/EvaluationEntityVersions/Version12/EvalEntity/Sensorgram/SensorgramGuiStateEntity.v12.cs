/*
 * Six display and visibility flags for the sensorgram view, each false unless set.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Sensorgram
{
	public class SensorgramGuiStateEntity
	{
		public bool IsThumbnailsVisible { get; set; }

		public bool IsSensorgramsVisible { get; set; }

		public bool IsTableVisible { get; set; }

		public bool IsSettingsVisible { get; set; }

		public bool IsExcludedDataShown { get; set; }

		public bool IsCurveMarkersShown { get; set; }
	}
}
