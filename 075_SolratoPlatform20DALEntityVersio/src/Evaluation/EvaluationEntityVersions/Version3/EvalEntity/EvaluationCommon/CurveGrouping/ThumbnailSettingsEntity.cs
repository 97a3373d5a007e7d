/*
 * Collects thumbnail settings: size, selection toggling, exporting only selected thumbnails, and
 * separate X and Y axis settings, which start null.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveGrouping
{
	public class ThumbnailSettingsEntity
	{
		public ThumbnailSizeDal ThumbnailSize { get; set; }

		public bool IsToggleSelection { get; set; }

		public bool ExportOnlySelected { get; set; }

		public ThumbnailAxisSettingsEntity XSettings { get; set; }

		public ThumbnailAxisSettingsEntity YSettings { get; set; }
	}
}
