namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Sensorgram
{
	/// <summary>
	/// Which panels and overlays of the sensorgram view were shown when the document was saved.
	/// </summary>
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
