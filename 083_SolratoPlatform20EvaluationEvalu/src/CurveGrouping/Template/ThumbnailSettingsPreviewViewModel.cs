/*
 * Builds a read-only "Thumbnails" preview section that describes a thumbnail settings template.
 * CreateSection first lists toggle selection and content, then any extra rows supplied by the
 * caller. It then lists the X and Y scale modes, adding minimum and maximum rows only for an axis
 * in Manual mode. Rows appear in the order of the Add calls.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;

using System;
using System.Collections.Generic;
using System.Globalization;


namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template
{
	public class ThumbnailSettingsPreviewViewModel : PropertyChangedNotifier
	{
		private ThumbnailSettingsTemplateModel Model { get; }
		/// <summary>
		/// May be null, in which case no extra rows are inserted between the content row and the
		/// axis rows.
		/// </summary>
		private IEnumerable<PreviewRow> ExtraRows { get; }

		public ThumbnailSettingsPreviewViewModel(ThumbnailSettingsTemplateModel model, IEnumerable<PreviewRow> extraRows)
		{
			Model = model;
			ExtraRows = extraRows;
		}

		public PreviewSection CreateSection()
		{
			var toplevelSection = new PreviewSection("Thumbnails");
			// ContentString throws for an unrecognised size, so no section is built for such a
			// model.
			toplevelSection.Add(new PreviewRow("Toggle selection", Model.IsToggleSelection), new PreviewRow("Thumbnail content", ContentString(Model.ThumbnailSize)));

			if (ExtraRows != null)
			{
				foreach (var extraRow in ExtraRows)
				{
					toplevelSection.Add(extraRow);
				}
			}

			toplevelSection.Add(new PreviewRow("X scale mode", Model.XSettings.ScaleMode.ToString()));
			if (Model.XSettings.ScaleMode == Thumbnails.Models.ScaleMode.Manual)
			{
				// Bounds are formatted with the current culture, so 1.5 shows as "1,5" under a
				// culture that uses a decimal comma.
				toplevelSection.Add(
					new PreviewRow("X minimum", Model.XSettings.ManualMin.ToString(CultureInfo.CurrentCulture)),
					new PreviewRow("X maximum", Model.XSettings.ManualMax.ToString(CultureInfo.CurrentCulture)));
			}

			toplevelSection.Add(new PreviewRow("Y scale mode", Model.YSettings.ScaleMode.ToString()));
			if (Model.YSettings.ScaleMode == Thumbnails.Models.ScaleMode.Manual)
			{
				toplevelSection.Add(
					new PreviewRow("Y minimum", Model.YSettings.ManualMin.ToString(CultureInfo.CurrentCulture)),
					new PreviewRow("Y maximum", Model.YSettings.ManualMax.ToString(CultureInfo.CurrentCulture)));
			}

			return toplevelSection;
		}

		private static string ContentString(Thumbnails.Models.ThumbnailSize thumbnailSize)
		{
			switch (thumbnailSize)
			{
				case Thumbnails.Models.ThumbnailSize.Small:
					// Small is shown with a descriptive label instead of its enum name; the other
					// sizes use their own names.
					return "Curves only";
				case Thumbnails.Models.ThumbnailSize.Standard:
					return "Standard";
				case Thumbnails.Models.ThumbnailSize.Detailed:
					return "Detailed";
				default:
					throw new ArgumentException("Invalid thumbnail size.", nameof(thumbnailSize));
			}
		}
	}
}
