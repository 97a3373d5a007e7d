/*
 * Holds thumbnail size, the selection and export-only-selected flags, and one axis settings object
 * each for X and Y.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping
{
	public class ThumbnailSettingsEntity
	{
		public ThumbnailSizeDal ThumbnailSize { get; set; }
		public bool IsToggleSelection { get; set; }
		public bool ExportOnlySelected { get; set; }
		/// <summary>
		/// Both axis settings are null until assigned. ThumbnailAxisSettingsEntity has no
		/// logarithmic flag.
		/// </summary>
		public ThumbnailAxisSettingsEntity XSettings { get; set; }
		public ThumbnailAxisSettingsEntity YSettings { get; set; }
	}
}
