/*
 * Scale mode and manual bounds for one thumbnail axis, as held by a template.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template
{
	public class ThumbnailAxisSettingsTemplateModel
	{
		public float ManualMax { get; set; }
		public float ManualMin { get; set; }
		public ScaleMode ScaleMode { get; set; }
	}
}
