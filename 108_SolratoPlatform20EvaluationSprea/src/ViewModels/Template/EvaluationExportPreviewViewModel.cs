/*
 * Builds a read-only preview of a spreadsheet export template, shown as an evaluation method item.
 * The constructor stores the template model and an item-id-to-name map. It then turns each export
 * item into one preview section, in template order, and hands the table to the supplied factory to
 * produce the grid rows. Each section lists its template type's settings as label-value rows, and
 * the two ToText helpers render enum settings as text. An unsupported template type or enum value
 * throws while the rows are built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.ViewModels.Template;

public class EvaluationExportPreviewViewModel: EvaluationMethodItemViewModel, IPreviewTableViewModel
{
    public const string NameConstant = "Export to spreadsheet";
    public EvaluationExportTemplateModel Model { get; set; }
    public IEnumerable<IPreviewDataGridRow> Rows { get; }
    /// <summary>
    /// Supplies section titles for item-specific templates, keyed by the item's ItemId. The
    /// properties, report point table and solvent correction sections use fixed titles instead.
    /// </summary>
    private Dictionary<Guid, string> IdToNameMap { get; }

    public EvaluationExportPreviewViewModel(EvaluationExportTemplateModel model, Dictionary<Guid, string> idToNameMap, PreviewDataGridRowsFactory previewDataGridRowsFactory,
        IEvaluationMethodItemViewModelCallback callback)
        : base(NameConstant, MethodItemType.ExportToSpreadsheet, callback)
    {
        Model = model;
        IdToNameMap = idToNameMap;
        // Model and IdToNameMap must be assigned before this call because CreateTable reads both.
        // Rows is computed only once here, so a later assignment to Model leaves Rows describing
        // the template passed in.
        Rows = previewDataGridRowsFactory.CreateDataGridRows(CreateTable());
    }

    private PreviewTable CreateTable()
    {
        // Produces one section per export item, in the same order as Model.ExportItems. An empty
        // list gives a table with no sections.
        return new PreviewTable(NameConstant, Model.ExportItems.Select(CreateSection).ToArray());
    }

    /// <summary>
    /// Pattern matching picks the section layout from the runtime type of the template model. Every
    /// layout starts with an "Included in export" row taken from the shared IsIncluded flag.
    /// </summary>
    public PreviewSection CreateSection(EvaluationExportBaseTemplateModel model)
    {
        switch (model)
        {
            case EvaluationExportPropertiesTemplateModel:
                return new PreviewSection("Properties", new PreviewRow("Included in export", model.IsIncluded));
            case EvaluationExportReportPointTableTemplateModel:
                return new PreviewSection("Report point table", new PreviewRow("Included in export", model.IsIncluded));
            // Solvent correction has a fixed title, thumbnail rows and a sort order row, but no
            // excluded-data or table column rows.
            case EvaluationExportSolventCorrectionTemplateModel solventCorrectionTemplateModel:
                return new PreviewSection("Solvent correction", new PreviewRow("Included in export", model.IsIncluded), new PreviewRow("Include thumbnails", solventCorrectionTemplateModel.ImagesIncluded), new PreviewRow("Thumbnail size", solventCorrectionTemplateModel.ImageSize.ToString()),
                    new PreviewRow("Thumbnail placement", ToText(solventCorrectionTemplateModel.ImagePosition, solventCorrectionTemplateModel.ImagesPerRow)), new PreviewRow("Sort by", solventCorrectionTemplateModel.SortBy.ToString()));
            case EvaluationExportSensorgramTemplateModel sensorgramTemplateModel:
                // The dictionary indexer throws KeyNotFoundException when the item's id is not in
                // the map, so the map must hold the id of every item-specific template in the
                // export.
                return new PreviewSection(IdToNameMap[model.ItemId], new PreviewRow("Included in export", model.IsIncluded), new PreviewRow("Include thumbnails", sensorgramTemplateModel.ImagesIncluded),
                    new PreviewRow("Thumbnail size", sensorgramTemplateModel.ImageSize.ToString()), new PreviewRow("Thumbnail placement", ToText(sensorgramTemplateModel.ImagePosition, sensorgramTemplateModel.ImagesPerRow)),
                    new PreviewRow("Include excluded data", sensorgramTemplateModel.IncludeExcludedData), new PreviewRow("Include table columns", ToText(sensorgramTemplateModel.TableColumnOption)));
            case EvaluationExportPlotTemplateModel plotTemplateModel:
                return new PreviewSection(IdToNameMap[model.ItemId], new PreviewRow("Included in export", model.IsIncluded), new PreviewRow("Include thumbnails", plotTemplateModel.ImagesIncluded), new PreviewRow("Thumbnail size", plotTemplateModel.ImageSize.ToString()),
                    new PreviewRow("Thumbnail placement", ToText(plotTemplateModel.ImagePosition, plotTemplateModel.ImagesPerRow)), new PreviewRow("Include excluded data", plotTemplateModel.IncludeExcludedData), new PreviewRow("Include table columns", ToText(plotTemplateModel.TableColumnOption)), new PreviewRow("Include adjustment settings", plotTemplateModel.IncludeAdjustments));
            // On top of the common thumbnail and data rows, kinetics/affinity adds rows for the
            // on-off rate and KD charts and for rejected series.
            case EvaluationExportKineticsAffinityTemplateModel kineticsAffinityTemplateModel:
                return new PreviewSection(IdToNameMap[model.ItemId], new PreviewRow("Included in export", model.IsIncluded), new PreviewRow("Include thumbnails", kineticsAffinityTemplateModel.ImagesIncluded),
                    new PreviewRow("Thumbnail size", kineticsAffinityTemplateModel.ImageSize.ToString()), new PreviewRow("Thumbnail placement", ToText(kineticsAffinityTemplateModel.ImagePosition, kineticsAffinityTemplateModel.ImagesPerRow)),
                    new PreviewRow("Include on-off rate chart and KD chart", kineticsAffinityTemplateModel.IncludeOnOffRateMap), new PreviewRow("Include rejected series", kineticsAffinityTemplateModel.IncludeRejectedSeries),
                    new PreviewRow("Include excluded data", kineticsAffinityTemplateModel.IncludeExcludedData), new PreviewRow("Include table columns", ToText(kineticsAffinityTemplateModel.TableColumnOption)));
            case EvaluationExportConcentrationTemplateModel concentrationTemplateModel:
                return new PreviewSection(IdToNameMap[model.ItemId], new PreviewRow("Included in export", model.IsIncluded), new PreviewRow("Include thumbnails", concentrationTemplateModel.ImagesIncluded), new PreviewRow("Thumbnail size", concentrationTemplateModel.ImageSize.ToString()),
                    new PreviewRow("Thumbnail placement", ToText(concentrationTemplateModel.ImagePosition, concentrationTemplateModel.ImagesPerRow)), new PreviewRow("Include excluded data", concentrationTemplateModel.IncludeExcludedData), new PreviewRow("Include table columns", ToText(concentrationTemplateModel.TableColumnOption)),
                    new PreviewRow("Include parameters", concentrationTemplateModel.IncludeParameters));
            // Epitope binning labels its images as charts and has no placement row, so
            // ImagePosition and ImagesPerRow are not shown for it.
            case EvaluationExportEpitopeBinningTemplateModel epitopeBinningTemplateModel:
                return new PreviewSection(IdToNameMap[model.ItemId], new PreviewRow("Included in export", model.IsIncluded), new PreviewRow("Include charts", epitopeBinningTemplateModel.ImagesIncluded),
                    new PreviewRow("Chart size", epitopeBinningTemplateModel.ImageSize.ToString()), new PreviewRow("Include excluded data", epitopeBinningTemplateModel.IncludeExcludedData), new PreviewRow("Include table columns", ToText(epitopeBinningTemplateModel.TableColumnOption)));
            default:
                // Reached by any template type not matched above. Sections are built inside the
                // constructor, so the exception surfaces there and no view model is created.
                throw new ArgumentException("Model not supported,", nameof(model));
        }
    }

    /// <summary>
    /// Converts the table column option to display text. Any value other than All and
    /// CurrentlyDisplayed throws.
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

    /// <summary>
    /// Converts the thumbnail placement to display text. Only MultipleRows uses imagesPerRow, so
    /// the count is ignored for the other positions.
    /// </summary>
    private static string ToText(ExportImagePosition imagePosition, int imagesPerRow)
    {
        switch (imagePosition)
        {
            case ExportImagePosition.OneRow:
                return "Place all thumbnails on one row";
            case ExportImagePosition.MultipleRows:
                // Uses the current culture for formatting, so imagesPerRow 3 gives "Place
                // thumbnails in multiple rows, 3 thumbnails per row".
                return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Place thumbnails in multiple rows, {0} thumbnails per row", imagesPerRow);
            case ExportImagePosition.TableColumn:
                return "Place thumbnails as a column in the table";
            default:
                throw new ArgumentOutOfRangeException(nameof(imagePosition), imagePosition, null);
        }
    }
}
