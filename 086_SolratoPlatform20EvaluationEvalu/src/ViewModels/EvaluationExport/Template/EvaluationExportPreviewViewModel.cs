/*
 * Builds a read-only preview of an export-to-spreadsheet template, with one section for each
 * export item in the template's order. The constructor turns the template into a preview table,
 * and the factory converts that table into data-grid rows. Item-bound sections take their titles
 * from an id-to-name map, while the fixed items use constant titles. The enum-to-text helpers
 * produce the phrases shown for column and thumbnail-placement options, and they throw on any
 * value they do not know.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationExport.Template
{
	public class EvaluationExportPreviewViewModel : EvaluationMethodItemViewModel, IPreviewTableViewModel
	{
		/// <summary>
		/// This constant serves both as the method item's name and as the preview table's title.
		/// </summary>
		public const string NameConstant = "Export to spreadsheet";

		public EvaluationExportTemplateModel Model { get; set; }

		public IEnumerable<IPreviewDataGridRow> Rows { get; }

		/// <summary>
		/// The map supplies section titles for items tied to an evaluation item; an ItemId missing
		/// from the map makes the indexer throw KeyNotFoundException while the rows are built.
		/// </summary>
		private Dictionary<Guid, string> IdToNameMap { get; }

		internal EvaluationExportPreviewViewModel(
			EvaluationExportTemplateModel model,
			Dictionary<Guid, string> idToNameMap,
			PreviewDataGridRowsFactory previewDataGridRowsFactory,
			IEvaluationMethodItemViewModelCallback callback)
			: base(
				NameConstant,
				MethodItemType.ExportToSpreadsheet,
				callback)
		{
			Model = model;
			IdToNameMap = idToNameMap;
			// Model and IdToNameMap must be assigned before this line, because CreateTable reads
			// both. Rows is built only here, so assigning Model later does not change the preview.
			Rows = previewDataGridRowsFactory.CreateDataGridRows(CreateTable());
		}

		private PreviewTable CreateTable()
		{
			// Sections keep the order of ExportItems, and every item must be of a supported
			// template type.
			return new PreviewTable(NameConstant, Model.ExportItems.Select(CreateSection).ToArray());
		}

		public PreviewSection CreateSection(EvaluationExportBaseTemplateModel model)
		{
			// The type patterns are tested top to bottom and the first match wins, so a template
			// type derived from one listed earlier would be caught by the earlier case.
			switch (model)
			{
				// Properties and report point table items have fixed titles and show only whether
				// they are included.
				case EvaluationExportPropertiesTemplateModel _:
					return new PreviewSection("Properties", new PreviewRow("Included in export", model.IsIncluded));
				case EvaluationExportReportPointTableTemplateModel _:
					return new PreviewSection("Report point table", new PreviewRow("Included in export", model.IsIncluded));
				// Solvent correction has a fixed title and adds thumbnail settings plus the sort
				// order shown by its ToString text.
				case EvaluationExportSolventCorrectionTemplateModel solventCorrection:
					return new PreviewSection("Solvent correction", new PreviewRow(
							"Included in export",
							model.IsIncluded),
						new PreviewRow("Include thumbnails", solventCorrection.ImagesIncluded),
						new PreviewRow("Thumbnail size", solventCorrection.ImageSize.ToString()),
						new PreviewRow("Thumbnail placement", ToText(solventCorrection.ImagePosition, solventCorrection.ImagesPerRow)),
						new PreviewRow("Sort by", solventCorrection.SortBy.ToString()));
				// This section and the later item-bound sections are titled with the name looked
				// up by ItemId, not a constant.
				case EvaluationExportSensorgramTemplateModel sensorgram:
					return new PreviewSection(IdToNameMap[model.ItemId], new PreviewRow(
							"Included in export",
							model.IsIncluded),
						new PreviewRow("Include thumbnails", sensorgram.ImagesIncluded),
						new PreviewRow("Thumbnail size", sensorgram.ImageSize.ToString()),
						new PreviewRow("Thumbnail placement", ToText(sensorgram.ImagePosition, sensorgram.ImagesPerRow)),
						new PreviewRow("Include excluded data", sensorgram.IncludeExcludedData),
						new PreviewRow("Include table columns", ToText(sensorgram.TableColumnOption)));
				case EvaluationExportPlotTemplateModel plot:
					return new PreviewSection(IdToNameMap[model.ItemId], new PreviewRow(
							"Included in export",
							model.IsIncluded),
						new PreviewRow("Include thumbnails", plot.ImagesIncluded),
						new PreviewRow("Thumbnail size", plot.ImageSize.ToString()),
						new PreviewRow("Thumbnail placement", ToText(plot.ImagePosition, plot.ImagesPerRow)),
						new PreviewRow("Include excluded data", plot.IncludeExcludedData),
						new PreviewRow("Include table columns", ToText(plot.TableColumnOption)),
						new PreviewRow("Include adjustment settings", plot.IncludeAdjustments));
				case EvaluationExportKineticsAffinityTemplateModel kineticsAffinity:
					return new PreviewSection(IdToNameMap[model.ItemId], new PreviewRow(
							"Included in export",
							model.IsIncluded),
						new PreviewRow("Include thumbnails", kineticsAffinity.ImagesIncluded),
						new PreviewRow("Thumbnail size", kineticsAffinity.ImageSize.ToString()),
						new PreviewRow("Thumbnail placement", ToText(kineticsAffinity.ImagePosition, kineticsAffinity.ImagesPerRow)),
						new PreviewRow("Include on-off rate chart and KD chart", kineticsAffinity.IncludeOnOffRateMap),
						new PreviewRow("Include rejected series", kineticsAffinity.IncludeRejectedSeries),
						new PreviewRow("Include excluded data", kineticsAffinity.IncludeExcludedData),
						new PreviewRow("Include table columns", ToText(kineticsAffinity.TableColumnOption)));
				case EvaluationExportConcentrationTemplateModel concentration:
					return new PreviewSection(IdToNameMap[model.ItemId], new PreviewRow(
							"Included in export",
							model.IsIncluded),
						new PreviewRow("Include thumbnails", concentration.ImagesIncluded),
						new PreviewRow("Thumbnail size", concentration.ImageSize.ToString()),
						new PreviewRow("Thumbnail placement", ToText(concentration.ImagePosition, concentration.ImagesPerRow)),
						new PreviewRow("Include excluded data", concentration.IncludeExcludedData),
						new PreviewRow("Include table columns", ToText(concentration.TableColumnOption)),
						new PreviewRow("Include parameters", concentration.IncludeParameters));
				// For epitope binning the images are labelled as charts, and there is no placement
				// row because this model's options are not read for it.
				case EvaluationExportEpitopeBinningTemplateModel epitopeBinning:
					return new PreviewSection(IdToNameMap[model.ItemId], new PreviewRow(
							"Included in export",
							model.IsIncluded),
						new PreviewRow("Include charts", epitopeBinning.ImagesIncluded),
						new PreviewRow("Chart size", epitopeBinning.ImageSize.ToString()),
						new PreviewRow("Include excluded data", epitopeBinning.IncludeExcludedData),
						new PreviewRow("Include table columns", ToText(epitopeBinning.TableColumnOption)));
				// Any other template type stops the whole preview from being built.
				default:
					throw new ArgumentException("Model not supported,", nameof(model));
			}
		}

		/// <summary>
		/// Only the two known options have text; any other value throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		private static string ToText(ExportTableColumnOption columnOption)
		{
			switch (columnOption)
			{
				case ExportTableColumnOption.All:
					return "All available";
				case ExportTableColumnOption.CurrentlyDisplayed:
					return "Currently displayed";
				default:
					throw new ArgumentOutOfRangeException(nameof(columnOption), columnOption, null);
			}
		}

		private static string ToText(ExportImagePosition imagePosition, int imagesPerRow)
		{
			switch (imagePosition)
			{
				case ExportImagePosition.OneRow:
					return "Place all thumbnails on one row";
				case ExportImagePosition.MultipleRows:
					// imagesPerRow is used only here: for example, a value of 4 gives "Place
					// thumbnails in multiple rows, 4 thumbnails per row", formatted in the current
					// culture.
					return string.Format(CultureInfo.CurrentCulture, "Place thumbnails in multiple rows, {0} thumbnails per row", imagesPerRow);
				case ExportImagePosition.TableColumn:
					return "Place thumbnails as a column in the table";
				default:
					throw new ArgumentOutOfRangeException(nameof(imagePosition), imagePosition, null);
			}
		}
	}
}
