/*
 * Eight display flags for the concentration view, each false unless set. Compared with the
 * sensorgram state, IsParametersVisible and IsPlotsVisible are the additions.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration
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
