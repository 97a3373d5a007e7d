/*
 * Template snapshot of thumbnail settings: toggle selection, content size and one scale-settings
 * object per axis, filled by ThumbnailSettingsTemplateMapper.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template
{
	public class ThumbnailSettingsTemplateModel
	{
		public bool IsToggleSelection { get; set; }
		public ThumbnailSize ThumbnailSize { get; set; } 
		public ThumbnailAxisSettingsTemplateModel XSettings { get; set; }
		public ThumbnailAxisSettingsTemplateModel YSettings { get; set; }
	}
}
