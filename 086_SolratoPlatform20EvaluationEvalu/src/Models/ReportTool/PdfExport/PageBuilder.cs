/*
 * Lays out a PDF report for one evaluation on A4 pages of a document that the caller supplies.
 * PageBuilder takes a document and a ReportExportModel. Build appends metadata and per-page
 * headers and footers, then the title, the optional procedure, evaluation and run property tables,
 * the immobilization tables and method summaries, the audit trail and the notes. Last come each
 * evaluation item's thumbnails, charts, images and tables. Most tables are appended as a column
 * list plus a cell callback that receives row and column indexes. Every page break goes through
 * AppendPageBreakIfNeeded, which shares the _ignoreFirstPageBreak flag with Build and
 * AppendEvaluationItems so the first requested break can be dropped when nothing comes before the
 * items.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using AcceptanceState = Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects.AcceptanceState;
using PdfExporter.API;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.MethodSummary;
using FontStyle = System.Drawing.FontStyle;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.ReportTool.PdfExport
{
    /// <summary>
    /// Writes one report into the given document. Its state suits a single Build call: Build
    /// computes the first-page-break flag, and the item footer table only ever gains entries.
    /// </summary>
    internal class PageBuilder
    {
        public static readonly Color TextColor = System.Drawing.Color.Black;
        public static readonly Color HeaderColor = Color.FromArgb(0x364756);
        public static readonly Color TableHeaderColor = Color.FromArgb(0x364756);
        /// <summary>
        /// Shaded background used for even-numbered data rows and for every note and comment cell.
        /// </summary>
        public static readonly Color TableBg1Color = Color.FromArgb(0xF9FAFB);
        public static readonly Color FooterHeaderColor = Color.FromArgb(0x516A81);
        /// <summary>
        /// All sizes are millimetres, the units of the A4 page given by A4Width and A4Height. The
        /// four margins leave a content area of RenderWidth by RenderHeight, and the layout code
        /// divides up that area.
        /// </summary>
        public const float LeftMargin = 14f, RightMargin = 14f, TopMargin = 14f, BottomMargin = 14f;
        public const float A4Width = 210, A4Height = 297;
        /// <summary>
        /// Also used as the width of the numbered first column in data tables and as the horizontal
        /// offset of method summary commands.
        /// </summary>
        public const float ImmobilizationTableRowHeight = 10f;
        public const float RenderWidth = A4Width - LeftMargin - RightMargin;     // 182
        public const float RenderHeight = A4Height - TopMargin - BottomMargin;   // 269
        private const string FontName = "Arial";

        /// <summary>
        /// Widths in millimetres for data table columns whose header text matches a key exactly.
        /// The default dictionary comparison is case-sensitive. CreateColumnWidths shares the
        /// remaining width among all other columns.
        /// </summary>
        private static readonly IDictionary<string, float> FixedColumnWidths = new Dictionary<string, float>
        {
            {"Run", 10},
            {"Group", 12},
            {"Cycle", 12},
            {"Channel", 15},
            {"Flow cell", 17},
        };

        /// <summary>
        /// Source of the properties, the settings and the chart, legend and thumbnail images
        /// rendered into the report.
        /// </summary>
        private readonly ReportExportModel _model;

        private readonly IPdfDocument _doc;
        /// <summary>
        /// True only when Build finds no front-matter section. The first AppendPageBreakIfNeeded
        /// call then clears it and adds no break.
        /// </summary>
        private bool _ignoreFirstPageBreak;
        /// <summary>
        /// Maps pages to evaluation item names. AppendEvaluationItems fills it, and the bottom-left
        /// footer callback registered in AddHeadersAndFooters reads it.
        /// </summary>
        private readonly ItemSpecificFooterTable _itemSpecificFooterTable = new ItemSpecificFooterTable();

        internal PageBuilder(IPdfDocument doc, ReportExportModel model)
        {
            _doc = doc;
            _model = model;
        }

        /// <summary>
        /// Appends the whole report in a fixed order. Because all sections share
        /// _ignoreFirstPageBreak, whether earlier sections were included decides whether the first
        /// later page break happens.
        /// </summary>
        internal void Build()
        {
            _doc.AppendMetaData(_model.AuthorName, _model.ReportEvaluation.EvaluationName);

            AddHeadersAndFooters();

            _doc.Append(new PdfParagraph("Solrato Insight Evaluation", FontName, 14, FontStyle.Bold, HeaderColor));
            _doc.Append(new PdfParagraph(_model.ReportEvaluation.EvaluationName, FontName, 11, FontStyle.Regular, TextColor));
            _doc.Append(new PdfEmptyLine());
            _doc.Append(new PdfEmptyLine());

            // For instance, when the report listing only includes charts, a blank page would be the first page.
            _ignoreFirstPageBreak = !_model.IsPublishedProcedure &&
                                    !_model.Settings.IncludeEvaluationProperties &&
                                    !_model.Settings.IncludeRunProperties &&
                                    string.IsNullOrEmpty(_model.Settings.Comment);

            // The flag set just above is true only when this section, the next two and the notes
            // are all skipped. In that case the title is the only content on page one, and the
            // first item's break is suppressed so the item shares page one.
            if (_model.IsPublishedProcedure)
            {
                AppendPropertyTable("Regulated procedure", _model.PublishedProcedurePropertiesToShow().ToList());
            }

            if (_model.Settings.IncludeEvaluationProperties)
            {
                AppendPropertyTable("Evaluation", _model.EvaluationPropertiesToShow().ToList());
            }

            if (_model.Settings.IncludeRunProperties)
            {
                _doc.Append(new PdfParagraph("Run(s) in this evaluation", FontName, 11, FontStyle.Bold, HeaderColor));

                // Runs are numbered from 1 in headings. Each run after the first starts on a new
                // page, while the first continues under the 'Run(s) in this evaluation' heading.
                for (var i = 0; i < _model.ReportEvaluation.EvaluationProperties.DetailedRunInfos.Count; ++i)
                {
                    if (i > 0)
                    {
                        AppendPageBreakIfNeeded();
                    }

                    AppendPropertyTable($"Run {i + 1}", _model.RunPropertiesToShow(i).ToList());
                    AppendPropertyTable("Chip information", _model.ChipPropertiesToShow(i).ToList());
                    // Throws for an instrument type it does not recognise, which aborts the whole
                    // Build.
                    AppendImmobilizationTables(i);
                    AppendMethodInfo(i);
                }
            }

            AppendAuditTrail();
            AppendReportNotes();
            // Items come last. Whether the first one shares page one depends on the flag computed
            // above.
            AppendEvaluationItems();
        }

        /// <summary>
        /// Registers four fixed paragraphs for every page: the evaluation name at top left, the
        /// export time at top right, the page count at bottom right and the item name at bottom
        /// left. The y values 10 and 288 lie inside the 14 mm top and bottom margins of the 297 mm
        /// page.
        /// </summary>
        private void AddHeadersAndFooters()
        {
            string topLeftHeader = _model.ReportEvaluation.EvaluationName;
            // The time is read once here, so every page shows the same export time.
            var topRightHeader = $"Exported: {ExportFormatting.FormatDateAndTime(DateTime.Now)}";

            _doc.AppendOnEveryPage((page, pageTotal) =>
                new PdfFixedParagraph(topLeftHeader, LeftMargin, 10f, FontName, 8, FontStyle.Regular,
                    FooterHeaderColor));
            _doc.AppendOnEveryPage((page, pageTotal) =>
                new PdfFixedParagraph(topRightHeader, 155f, 10f, FontName, 8,
                    FontStyle.Regular, FooterHeaderColor));
            _doc.AppendOnEveryPage((page, pageTotal) =>
                new PdfFixedParagraph($"Page {page} of {pageTotal}", 180f,
                    288f, FontName, 8, FontStyle.Regular, FooterHeaderColor));
            // The lambda reads the shared footer table each time it is called. Page-to-item
            // entries that AppendEvaluationItems adds later are therefore visible to any call made
            // after they are added.
            _doc.AppendOnEveryPage((page, pageTotal) =>
                new PdfFixedParagraph(_itemSpecificFooterTable.FooterOnPage(page), LeftMargin, 288f,
                    FontName, 8, FontStyle.Regular, FooterHeaderColor));
        }

        /// <summary>
        /// Appends a bold heading, then a two-column name/value table with two 91 mm columns (182 /
        /// 2), then a blank line. An empty list gives a table with zero rows.
        /// </summary>
        private void AppendPropertyTable(string heading, List<PropertyPair> properties)
        {
            _doc.Append(new PdfParagraph(heading, FontName, 11, FontStyle.Bold, HeaderColor));

            var cols = new List<PdfTableColumn>
            {
                new PdfTableColumn(RenderWidth/2),
                new PdfTableColumn(RenderWidth/2),
            };

            // Called per cell by the table. Column 0 shows the pair's Name and column 1 its Value,
            // both in top-aligned 9 pt text on white.
            PdfTableCell DataSlicer(int r, int c) => new PdfTableCell(
                c == 0 ? properties[r].Name : properties[r].Value,
                FontName, 9, FontStyle.Regular, TextColor, Color.White, TableCellVerticalAlign.Top);

            var table = new PdfTable(cols, properties.Count, DataSlicer);
            _doc.Append(table, -1f, 1f);
            _doc.Append(new PdfEmptyLine());
        }

        /// <summary>
        /// Picks the immobilization layout from the exact, case-sensitive instrument type string.
        /// 8K models get channel tables per flow cell. T100, T200 and S200 get one table with a
        /// column per flow cell.
        /// </summary>
        private void AppendImmobilizationTables(int runIndex)
        {
            switch (_model.ReportEvaluation.EvaluationProperties.DetailedRunInfos[runIndex].InstrumentType)
            {
                case "Solrato 8K":
                case "Solrato 8K+":
                    AddSolrato8KImmobilizationTable(runIndex);
                    break;
                case "Solrato T100":
                case "Solrato T200":
                case "Solrato S200":
                    AddSolrato200ImmobilizationTable(runIndex);
                    break;
                default:
                    throw new Exception($"Unknown instrument type: {_model.ReportEvaluation.EvaluationProperties.DetailedRunInfos[runIndex].InstrumentType}");
            }
        }

        /// <summary>
        /// For each flow cell of the run, starts a page and appends two seven-row tables. The first
        /// uses list positions 0-3 of FlowCellChannels (offset 0) and the second positions 4-7
        /// (offset 4), so each flow cell needs at least eight channels.
        /// </summary>
        private void AddSolrato8KImmobilizationTable(int runIndex)
        {
            foreach (var flowCell in _model.ReportEvaluation.EvaluationProperties.DetailedRunInfos[runIndex].ChipFlowCells)
            {
                AppendPageBreakIfNeeded();

                _doc.Append(new PdfParagraph($"Run {runIndex + 1} - Immobilization results", FontName, 11, FontStyle.Bold,
                    HeaderColor));
                _doc.Append(new PdfEmptyLine());
                _doc.Append(new PdfParagraph(flowCell.FlowCellName, FontName, 10, FontStyle.Regular, TextColor));
                _doc.Append(new PdfEmptyLine());

                // Five 36.4 mm columns fill the 182 mm width: one label column and four channel
                // columns. The same column object is reused for all five.
                var headerCol = new PdfTableColumn(36.4f /*182/5*/);
                var cols = new List<PdfTableColumn>()
                {
                    headerCol,
                    headerCol,
                    headerCol,
                    headerCol,
                    headerCol
                };

                _doc.Append(new PdfTable(cols, 7, (r, c) => FlowCellTableSlize(r, c, flowCell, 0)), ImmobilizationTableRowHeight,
                    1f);
                _doc.Append(new PdfEmptyLine());

                _doc.Append(new PdfTable(cols, 7, (r, c) => FlowCellTableSlize(r, c, flowCell, 4)), ImmobilizationTableRowHeight,
                    1f);
                _doc.Append(new PdfEmptyLine());
            }
        }

        /// <summary>
        /// Cell callback for an 8K table. Column 0 shows a row label, and columns 1-4 read channel
        /// index col - 1 + channelOffset. For example, with channelOffset 4, column 3 reads
        /// FlowCellChannels[6].
        /// </summary>
        private PdfTableCell FlowCellTableSlize(int row, int col,
            ReportChipFlowCell flowCell, int channelOffset)
        {
            // Row labels for rows 0-6. Row 0 stays blank above the label column, and row 6 uses
            // the flow cell's own timestamp header text.
            var header = new[]
            {
                "",
                "Sensorgram type",
                "Ligand",
                "MW (Da)",
                "Level (RU)",
                "Run name",
                flowCell.FlowCellChannelsTimestampHeaderText
            };

            if (col == 0)
                return new PdfTableCell(header[row], FontName, 9, FontStyle.Regular, Color.White,
                    TableHeaderColor);

            var channel = flowCell.FlowCellChannels[col - 1 + channelOffset];
            return ChannelData($"Channel {channel.ChannelNumber}", row, channel);
        }

        /// <summary>
        /// Starts a page and appends one seven-row table whose four data columns show flow cells
        /// 0-3 of the run, so the run needs at least four flow cells. Unlike the 8K layout, no
        /// blank line follows the heading.
        /// </summary>
        private void AddSolrato200ImmobilizationTable(int runIndex)
        {
            AppendPageBreakIfNeeded();

            _doc.Append(new PdfParagraph($"Run {runIndex + 1} - Immobilization results", FontName, 11, FontStyle.Bold, HeaderColor));
            var flowCells = _model.ReportEvaluation.EvaluationProperties.DetailedRunInfos[runIndex].ChipFlowCells;

            var headerCol = new PdfTableColumn(36.4f /*182/5*/);
            var cols = new List<PdfTableColumn>() { headerCol, headerCol, headerCol, headerCol, headerCol };

            _doc.Append(new PdfTable(cols, 7, (r, c) => ChannelTableSlize(r, c, flowCells, 0)), ImmobilizationTableRowHeight, 1f);
        }

        /// <summary>
        /// Cell callback for the single table. Data column col shows the first channel of flow cell
        /// col - 1 + flowCellOffset and is headed by that flow cell's name. The timestamp label
        /// comes from the first flow cell for the whole table, and label cells are bottom-aligned
        /// here.
        /// </summary>
        private PdfTableCell ChannelTableSlize(int row, int col, 
            List<ReportChipFlowCell> flowCells, int flowCellOffset)
        {
            var header = new[]
            {
                "",
                "Sensorgram type",
                "Ligand",
                "MW (Da)",
                "Level (RU)",
                "Run name",
                flowCells[0].FlowCellChannelsTimestampHeaderText
            };

            if (col == 0)
                return new PdfTableCell(header[row], FontName, 9, FontStyle.Regular, Color.White,
                    TableHeaderColor, TableCellVerticalAlign.Bottom);

            var flowCellChannel = flowCells[col - 1 + flowCellOffset].FlowCellChannels[0];
            return ChannelData(flowCells[col - 1 + flowCellOffset].FlowCellName, row, flowCellChannel);
        }

        /// <summary>
        /// Fills one data column by row. Row 0 is the header; rows 1-6 are sensorgram type, ligand,
        /// molecular weight, level, immobilization run name and timestamp; any other row gives an
        /// empty cell. Odd rows get white and even rows TableBg1Color, so rows 2, 4 and 6 are
        /// shaded.
        /// </summary>
        private static PdfTableCell ChannelData(string columnHeader, int row, ReportChipFlowCellChannel channel)
        {
            if (row == 0)
                return new PdfTableCell(columnHeader, FontName, 9, FontStyle.Regular, Color.White,
                    TableHeaderColor);

            switch (row)
            {
                case 1:
                    return new PdfTableCell(channel.SensorgramType, FontName, 9, FontStyle.Regular, TextColor,
                        row % 2 == 0 ? TableBg1Color : Color.White);
                case 2:
                    return new PdfTableCell(channel.Ligand, FontName, 9, FontStyle.Regular, TextColor,
                        row % 2 == 0 ? TableBg1Color : Color.White);
                case 3:
                    return new PdfTableCell(ValueFormatter.Format(channel.LigandMolecularWeight, ValueFormatType.NoRounding), FontName, 9, FontStyle.Regular,
                        TextColor, row % 2 == 0 ? TableBg1Color : Color.White);
                case 4:
                    return new PdfTableCell(ValueFormatter.Format(channel.LigandLevel, ValueFormatType.NoRounding), FontName, 9, FontStyle.Regular,
                        TextColor, row % 2 == 0 ? TableBg1Color : Color.White);
                case 5:
                    return new PdfTableCell(channel.ImmobilizationRunName, FontName, 9, FontStyle.Regular, TextColor,
                        row % 2 == 0 ? TableBg1Color : Color.White);
                case 6:
                    return new PdfTableCell(ExportFormatting.FormatDateAndTime(channel.Timestamp), FontName, 9,
                        FontStyle.Regular, TextColor, row % 2 == 0 ? TableBg1Color : Color.White);
                default:
                    return new PdfTableCell("", FontName, 9,
                        FontStyle.Regular, TextColor, row % 2 == 0 ? TableBg1Color : Color.White);
            }
        }

        /// <summary>
        /// Appends run i's method summary if the run has one: a page break and heading, then each
        /// assay step as a bold 'cycles name' line followed by its commands. Each command name and
        /// its comma-joined values are appended with Offset(10, 0), and a blank line follows every
        /// command.
        /// </summary>
        private void AppendMethodInfo(int i)
        {
            var runInfo = _model.ReportEvaluation.EvaluationProperties.DetailedRunInfos[i];
            if(runInfo.RunMethodSummary == null)
                return;

            AppendPageBreakIfNeeded();
            this._doc.Append(new PdfParagraph($"Run {i + 1} - Method summary", FontName, 11, FontStyle.Bold, HeaderColor));
            _doc.Append(new PdfEmptyLine());

            foreach (var assayStepSummary in runInfo.RunMethodSummary.AssayStepSummaries)
            {
                _doc.Append(new PdfParagraph($"{assayStepSummary.NumberOfCycles} {assayStepSummary.Name}", FontName, 10, FontStyle.Bold, TextColor));
                _doc.Append(new PdfEmptyLine());


                foreach (var commandSummary in assayStepSummary.Commands)
                {
                    _doc.Append(new PdfParagraph(commandSummary.CommandName, FontName, 9, FontStyle.Bold, TextColor), 
                        offset: new Offset(ImmobilizationTableRowHeight, 0));
                    _doc.Append(new PdfParagraph(string.Join(", ", commandSummary.Values), FontName, 9, FontStyle.Regular, TextColor), 
                        offset: new Offset(ImmobilizationTableRowHeight, 0));
                    _doc.Append(new PdfEmptyLine());
                }
            }
        }

        /// <summary>
        /// Appends the version history only when the evaluation is a published procedure and
        /// evaluation properties are included. The column widths 15 + 25 + 3 × 47.333333 add up to
        /// the full 182 mm. The table has one header row plus one row per version.
        /// </summary>
        private void AppendAuditTrail()
        {
            if (!_model.IsPublishedProcedure || !_model.Settings.IncludeEvaluationProperties)
            {
                return;
            }

            AppendPageBreakIfNeeded();
            _doc.Append(new PdfParagraph("Audit trail", FontName, 11, FontStyle.Bold, HeaderColor));

            const float auditCellWidth = 47.333333f;

            List<PdfTableColumn>
                cols = (new List<float> { 15f, 25f, auditCellWidth, auditCellWidth, auditCellWidth }).Select(w => new PdfTableColumn(w)).ToList();

            var rows = _model.ReportEvaluation.AuditTrail.AuditTrailEvaluationVersions;
            _doc.Append(new PdfTable(cols, rows.Count + 1, (r, c) => AuditData(r, c, rows)));
        }

        /// <summary>
        /// Cell callback for the audit table. Row 0 returns the header labels, and data row r reads
        /// rows[r - 1]. Column 3 joins the actions of all that version's entries with ', ', so a
        /// version whose entries have actions A and B shows 'A, B'.
        /// </summary>
        private PdfTableCell AuditData(int row, int col, List<ReportAuditTrailEvaluationVersion> rows)
        {
            if (row == 0)
            {
                switch (col)
                {
                    case 0:
                        return new PdfTableCell("Version", FontName, 9, FontStyle.Regular, Color.White, TableHeaderColor);
                    case 1:
                        return new PdfTableCell("Date", FontName, 9, FontStyle.Regular, Color.White, TableHeaderColor);
                    case 2:
                        return new PdfTableCell("Name", FontName, 9, FontStyle.Regular, Color.White, TableHeaderColor);
                    case 3:
                        return new PdfTableCell("Change", FontName, 9, FontStyle.Regular, Color.White, TableHeaderColor);
                    case 4:
                        return new PdfTableCell("Comment", FontName, 9, FontStyle.Regular, Color.White, TableHeaderColor);
                }
            }

            // Row parity picks the shading: data row 1 is white, row 2 shaded, row 3 white, and so
            // on.
            var bg = row % 2 == 0 ? TableBg1Color : Color.White;
            var rowItem = rows[row - 1];
            switch (col)
            {
                case 0:
                    return new PdfTableCell(rowItem.EvaluationVersionNumber.ToString(), FontName, 9, FontStyle.Regular, Color.Black, bg);
                case 1:
                    return new PdfTableCell(ExportFormatting.FormatDateAndTime(rowItem.ModifiedDate), FontName, 9,
                        FontStyle.Regular, Color.Black, bg);
                case 2:
                    return new PdfTableCell(ExportFormatting.FormatNameAndId(rowItem.ModifiedByFullName, rowItem.ModifiedByIdentityName), FontName, 9,
                        FontStyle.Regular, Color.Black, bg);
                case 3:
                    return new PdfTableCell(string.Join(", ", rowItem.AuditTrailEntries.Select(e => e.Action)), FontName,
                        9, FontStyle.Regular, Color.Black, bg);
                case 4:
                    return new PdfTableCell(rowItem.Description, FontName, 9, FontStyle.Regular, Color.Black, bg);
                default:
                    return new PdfTableCell("", FontName, 9, FontStyle.Regular, Color.Black, bg);
            }
        }

        /// <summary>
        /// Appends the comment as notes and does nothing when it is null or empty. A page break is
        /// requested only when a front-matter section was included; otherwise the notes follow the
        /// title on page one.
        /// </summary>
        private void AppendReportNotes()
        {
            if (string.IsNullOrEmpty(_model.Settings.Comment)) return;

            if (_model.IsPublishedProcedure || _model.Settings.IncludeEvaluationProperties || _model.Settings.IncludeRunProperties)
            {
                AppendPageBreakIfNeeded();
            }

            _doc.Append(new PdfParagraph("Notes", FontName, 11, FontStyle.Bold, HeaderColor));

            // Splitting on '\n' gives one full-width shaded single-cell table per line.
            // Consecutive newlines therefore give empty cells.
            var paragraphs = _model.Settings.Comment.Split(new[] { '\n' });
            foreach(var paragraph in paragraphs)
            {
                _doc.Append(new PdfTable(new List<PdfTableColumn>() { new PdfTableColumn(RenderWidth) }, 1, 
                    (r, c) => new PdfTableCell(paragraph, FontName, 9, FontStyle.Regular, TextColor, TableBg1Color)));
            }
        }

        /// <summary>
        /// Walks evaluation items and their settings in parallel by index, so Settings.Items needs
        /// at least as many entries as EvaluationItems. Items with nothing selected are skipped
        /// without a page break or footer entry.
        /// </summary>
        private void AppendEvaluationItems()
        {
            for (var j = 0; j < _model.ReportEvaluation.EvaluationItems.Count; j++)
            {
                var item = _model.ReportEvaluation.EvaluationItems[j];
                var itemSettings = _model.Settings.Items[j];

                if (itemSettings.IsNoneSelected())
                    continue;

                // While the flag is still set, the item skips the call entirely. The flag is left
                // for its first section's break to consume, so the item begins on page one under
                // the title.
                if (!_ignoreFirstPageBreak)
                {
                    AppendPageBreakIfNeeded();
                }

                // Records the current page against the item name. The bottom-left footer shows
                // that name on that page.
                _itemSpecificFooterTable.ItemFooter(_doc.CurrentPage(), item.Name);

                AppendThumbnails(item, itemSettings);
                AppendCharts(item, itemSettings);
                AppendImages(item, itemSettings);
                AppendTables(item, itemSettings);
            }
        }

        /// <summary>
        /// Lays out the selected thumbnails in a grid, columnCount across and as many rows as fit
        /// below a 40 mm heading area, starting a page for each grid page. For example, 3 columns
        /// on a plain item give width min((182 - 6) / 3, 75) = 58.67 mm and height 58.67 mm, with
        /// images rendered at 264 by 264 pixels.
        /// </summary>
        private void AppendThumbnails(ReportEvaluationItemBase item, ReportToolSettingItem itemSettings)
        {
            var selectedThumbnails = itemSettings.Groups.Where(s => s.ThumbnailSettings.Selected).ToList();
            var selectedItemCount = selectedThumbnails.Count();

            if (selectedItemCount <= 0) return;

            var isConcentrationWithGroup = "ConcentrationModel".Equals(item.EvaluationItemType);
            var columnCount = itemSettings.ColumnCount;
            float maxWidth = 75; // Solrato default value, don't change.
            const float spacing = 3f;
            const int headerAreaHeight = 40;
            var width = Math.Min(((RenderWidth - (spacing * (columnCount - 1))) / columnCount), maxWidth);
            // Concentration items are three widths tall and detailed thumbnail items two widths
            // tall. With 2 columns, a concentration thumbnail is min(89.5, 75) = 75 mm wide and
            // 225 mm tall, which is why its rows value is fixed at 1.
            var height = isConcentrationWithGroup ? (width * 3) :
                itemSettings.IsDetailedThumbnailItem ? (width * 2) : width;

            var renderWidth = (int)(width * 4.5f);
            var renderHeight = (int)(height * 4.5f);
            // Rows per page are computed from the height, and the result stays fractional. For
            // height 58.67: (269 - 40) / 61.67 ≈ 3.71, so the row loop runs rows 0-3.
            var rows = isConcentrationWithGroup ? 1 :
                ((RenderHeight - headerAreaHeight) / (height + spacing));
            // The page count uses the fractional rows value. For example, 20 thumbnails in 3
            // columns with rows 3.71 give ceil(20 / 11.14) = 2 pages.
            var pages = (int)Math.Ceiling(Convert.ToDouble(selectedItemCount) / Convert.ToDouble(columnCount * rows));

            var index = 0;

            for (var page = 0; page < pages; page++)
            {
                AppendPageBreakIfNeeded();

                if(page == 0)
                {
                    _doc.Append(new PdfParagraph(item.Name, FontName, 11, FontStyle.Regular, HeaderColor));
                    _doc.Append(new PdfParagraph("Thumbnails", FontName, 11, FontStyle.Bold, HeaderColor));
                }

                for (var row = 0; row < rows; row++)
                {
                    for (var col = 0; col < columnCount; col++)
                    {
                        // The model renders the thumbnail by the group's index in the full Groups
                        // list, not by its position among the selected groups. The stream is
                        // disposed at the end of each cell iteration.
                        using var fileOut = _model.ThumbnailImage(renderWidth, renderHeight, item.Name,
                            itemSettings.Groups.IndexOf(selectedThumbnails[index]));
                        _doc.Append(new PdfImage(fileOut, col * (width + spacing), row * (height + spacing), width, height));

                        // Returns as soon as every selected thumbnail is placed, which can happen
                        // before the loops reach their ends.
                        if (++index >= selectedItemCount)
                        {
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends the selected group charts, then the Kd curve group and the on/off rate curve
        /// group of kinetics/affinity items; all three share the per-page counters. Returns at once
        /// when none of the three kinds is selected.
        /// </summary>
        private void AppendCharts(ReportEvaluationItemBase item, ReportToolSettingItem itemSettings)
        {
            var selectedCharts = itemSettings.Groups.Where(s => s.ChartSettings.Selected).ToList();
            var selectOnOffChart = itemSettings.OnOffRateChart != null && itemSettings.OnOffRateChart.Selected;
            var selectKdChart = itemSettings.KdChart != null && itemSettings.KdChart.Selected;

            if (!selectedCharts.Any() && !selectOnOffChart && !selectKdChart) return;

            // Concentration items get 121.33 by 65 mm charts, three per page and a new page per
            // group. Other items get 182 by 100 mm charts, two per page.
            var extraHeaderForCharts = item is ReportEvaluationItemConcentration;
            var firstCaption = true;
            var isFirstChart = true;
            var chartRows = extraHeaderForCharts ? 3 : 2;
            var chartsPerPageCount = 0;

            foreach (var g in selectedCharts.Where(g => g.Group.Charts.Count > 0))
            {
                // Before each group, concentration items always request a page; other items do so
                // only for the first chart or when the page already holds chartRows charts.
                // Resetting isFirstChart and the counter here stops the inner check from breaking
                // again for the group's first chart.
                if ((extraHeaderForCharts || isFirstChart || chartsPerPageCount >= chartRows))
                {
                    AppendPageBreakIfNeeded();
                    isFirstChart = false;
                    chartsPerPageCount = 0;
                }

                if (firstCaption)
                {
                    _doc.Append(new PdfParagraph("Charts", FontName, 11, FontStyle.Bold, HeaderColor));
                    firstCaption = false;
                }

                if (extraHeaderForCharts && !string.IsNullOrEmpty(g.Group.MultiThumbnailCaption))
                {
                    _doc.Append(new PdfParagraph(g.Group.MultiThumbnailCaption, FontName, 10, FontStyle.Regular, HeaderColor));
                }

                foreach (var chart in g.Group.Charts)
                {
                    if (isFirstChart || chartsPerPageCount >= chartRows)
                    {
                        AppendPageBreakIfNeeded();
                        isFirstChart = false;
                        chartsPerPageCount = 0;
                    }
                    // Charts after the first on a page are separated by a blank line.
                    if (chartsPerPageCount > 0)
                    {
                        _doc.Append(new PdfEmptyLine());
                    }

                    // A legend is drawn only when its placement is not Hidden and it has at least
                    // one entry.
                    var drawLegend = chart.LegendBoxPlacement != ReportLegendBoxPlacement.Hidden &&
                                     chart.LegendBox.Legends.Count() > 0;

                    var chartWidth = extraHeaderForCharts ? (RenderWidth * 2f / 3f) : RenderWidth;
                    var chartHeight = extraHeaderForCharts ? 65 : 100;

                    _doc.AppendCentered(new PdfParagraph(chart.ChartCaption, FontName, 10, FontStyle.Regular, HeaderColor));

                    if (chart.CustomChartCaptionVisible)
                        _doc.AppendCentered(new PdfParagraph(chart.CustomChartCaption, FontName, 10, FontStyle.Regular, HeaderColor));

                    // The pixel size is 4.5 times the millimetre size. A 182 by 100 mm chart
                    // becomes 819 by 450 pixels; a 121.33 by 65 mm chart becomes about 546 by 292,
                    // the height coming from 2925 / 10 in integer division.
                    var renderWidth = (int)(chartWidth * 3f * 15f / 10f);
                    var renderHeight = chartHeight * 3 * 15 / 10;

                    using (var fileOut = _model.ChartImage(renderWidth, renderHeight, item.Name, itemSettings.Groups.IndexOf(g), 
                        g.Group.Charts.IndexOf(chart), false, false))
                        _doc.Append(new PdfInlineImage(fileOut, chartWidth, chartHeight));

                    if (drawLegend)
                    {
                        // The legend is requested 819 pixels wide, the same pixel width a
                        // full-width chart gets. It is then placed 182 mm wide with its aspect
                        // ratio kept, so an 819 by 200 pixel legend is 182 / 819 × 200 ≈ 44.4 mm
                        // tall.
                        using (var fileOut = _model.LegendImage(819, -1, item.Name, itemSettings.Groups.IndexOf(g),
                            g.Group.Charts.IndexOf(chart), false, false))
                        {
                            var legendImage = Image.FromStream(fileOut);
                            var legendHeight = RenderWidth / legendImage.Width * legendImage.Height;
                            // Image.FromStream moves the stream position, so the stream is rewound
                            // before the PDF image reads the same bytes.
                            fileOut.Position = 0;

                            _doc.Append(new PdfInlineImage(fileOut, RenderWidth, legendHeight));

                            // A legend taller than 30 mm sets isFirstChart, which forces a page
                            // break before the next chart.
                            if (legendHeight > 30)
                                isFirstChart = true;
                        }
                    }
                    chartsPerPageCount++;
                }
                // The group's chart comment comes after all of its charts, as one shaded
                // full-width cell per line.
                if (!string.IsNullOrEmpty(g.ChartSettings.Comment))
                {
                    var paragraphs = g.ChartSettings.Comment.Split(new[] { '\n' });
                    foreach (var paragraph in paragraphs)
                    {
                        _doc.Append(new PdfTable(new List<PdfTableColumn>() { new PdfTableColumn(RenderWidth) }, 1,
                        (r, c) => new PdfTableCell(paragraph, FontName, 9, FontStyle.Regular, TextColor, TableBg1Color)));
                    }
                }
            }

            // Null for items that are not kinetics/affinity items, in which case the Kd and on/off
            // sections below add nothing.
            var kineticsAffinity = item as ReportEvaluationItemKineticsAffinity;
            if (itemSettings.HaveKdChart)
            {
                if (kineticsAffinity?.KdCurveGroup != null
                    && itemSettings.KdChart.Selected)
                {
                    var g = kineticsAffinity.KdCurveGroup;
                    var chartSettings = itemSettings.KdChart;
                    // Kd charts come from the item's KdCurveGroup, not from itemSettings.Groups.
                    // The image calls therefore get group index 0, and their trailing flags are
                    // false and true, where group charts pass false and false.
                    foreach (var chart in g.Charts)
                    {
                        if (isFirstChart || chartsPerPageCount >= chartRows)
                        {
                            AppendPageBreakIfNeeded();
                            isFirstChart = false;
                            chartsPerPageCount = 0;
                        }

                        // This loop never updates chartsPerPageCount. Traced: a first chart with
                        // isFirstChart false and a count below chartRows stays on the current page
                        // and toggles the flag to true. The second chart then breaks, resets the
                        // flag to false and toggles it back to true, so every later Kd chart also
                        // starts a page.
                        isFirstChart = !isFirstChart;

                        if (firstCaption)
                        {
                            _doc.Append(new PdfParagraph("Charts", FontName, 11, FontStyle.Bold, HeaderColor));
                            firstCaption = false;
                        }

                        // Unlike group charts, the legend is drawn whenever its placement is not
                        // Hidden, without checking that it has entries.
                        var drawLegend = chart.LegendBoxPlacement != ReportLegendBoxPlacement.Hidden;

                        var chartWidth = RenderWidth;
                        const int chartHeight = 100;

                        _doc.AppendCentered(new PdfParagraph(chart.ChartCaption, FontName, 10, FontStyle.Regular, HeaderColor));

                        if (chart.CustomChartCaptionVisible)
                            _doc.AppendCentered(new PdfParagraph(chart.CustomChartCaption, FontName, 10, FontStyle.Regular, HeaderColor));

                        // The curve group caption is repeated under every chart of this group.
                        if (!string.IsNullOrEmpty(g.MultiThumbnailCaption))
                        {
                            _doc.AppendCentered(new PdfParagraph(g.MultiThumbnailCaption, FontName, 10, FontStyle.Regular, HeaderColor));
                        }

                        var renderWidth = (int)(chartWidth * 3f * 15f / 10f);
                        var renderHeight = chartHeight * 3 * 15 / 10;

                        using (var fileOut = _model.ChartImage(renderWidth, renderHeight, item.Name, 0,
                            g.Charts.IndexOf(chart), false, true))
                            _doc.Append(new PdfInlineImage(fileOut, chartWidth, chartHeight));

                        if (drawLegend)
                        {
                            using (var fileOut = _model.LegendImage(819, -1, item.Name, 0,
                            g.Charts.IndexOf(chart), false, true))
                            {
                                var legendImage = Image.FromStream(fileOut);
                                var legendHeight = RenderWidth / legendImage.Width * legendImage.Height;
                                fileOut.Position = 0;
                                _doc.Append(new PdfInlineImage(fileOut, RenderWidth, legendHeight));

                                if (legendHeight > 30)
                                    isFirstChart = true;
                            }
                        }

                        // The Kd comment is appended after every chart of the group, not once per
                        // group.
                        if (!string.IsNullOrEmpty(chartSettings.Comment))
                        {
                            var paragraphs = chartSettings.Comment.Split(new[] { '\n' });
                            foreach (var paragraph in paragraphs)
                            {
                                _doc.Append(new PdfTable(new List<PdfTableColumn>() { new PdfTableColumn(RenderWidth) }, 1,
                                    (r, c) => new PdfTableCell(paragraph, FontName, 9, FontStyle.Regular, TextColor, TableBg1Color)));
                            }
                        }
                    }
                }
            }

            // Same layout and page-break trace as the Kd section. It uses the on/off rate curve
            // group and passes trailing flags true and false to the image calls.
            if (itemSettings.HaveOnOffRateChart)
            {
                if (kineticsAffinity?.OnOffRateCurveGroup != null
                    && itemSettings.OnOffRateChart.Selected)
                {
                    var g = kineticsAffinity.OnOffRateCurveGroup;
                    var chartSettings = itemSettings.OnOffRateChart;
                    foreach (var chart in g.Charts)
                    {
                        if (isFirstChart || chartsPerPageCount >= chartRows)
                        {
                            AppendPageBreakIfNeeded();
                            isFirstChart = false;
                            chartsPerPageCount = 0;
                        }

                        isFirstChart = !isFirstChart;

                        if (firstCaption)
                        {
                            _doc.Append(new PdfParagraph("Charts", FontName, 11, FontStyle.Bold, HeaderColor));
                            firstCaption = false;
                        }

                        var drawLegend = chart.LegendBoxPlacement != ReportLegendBoxPlacement.Hidden;

                        var chartWidth = RenderWidth;
                        const int chartHeight = 100;

                        _doc.AppendCentered(new PdfParagraph(chart.ChartCaption, FontName, 10, FontStyle.Regular, HeaderColor));

                        if (chart.CustomChartCaptionVisible)
                            _doc.AppendCentered(new PdfParagraph(chart.CustomChartCaption, FontName, 10, FontStyle.Regular, HeaderColor));

                        if (!string.IsNullOrEmpty(g.MultiThumbnailCaption))
                        {
                            _doc.AppendCentered(new PdfParagraph(g.MultiThumbnailCaption, FontName, 10, FontStyle.Regular, HeaderColor));
                        }

                        var renderWidth = (int)(chartWidth * 3f * 15f / 10f);
                        var renderHeight = chartHeight * 3 * 15 / 10;

                        using (var fileOut = _model.ChartImage(renderWidth, renderHeight, item.Name, 0,
                            g.Charts.IndexOf(chart), true, false))
                            _doc.Append(new PdfInlineImage(fileOut, chartWidth, chartHeight));

                        if (drawLegend)
                        {
                            using (var fileOut = _model.LegendImage(819, -1, item.Name, 0,
                            g.Charts.IndexOf(chart), true, false))
                            {
                                var legendImage = Image.FromStream(fileOut);
                                var legendHeight = RenderWidth / legendImage.Width * legendImage.Height;
                                fileOut.Position = 0;
                                _doc.Append(new PdfInlineImage(fileOut, RenderWidth, legendHeight));

                                if (legendHeight > 30)
                                    isFirstChart = true;
                            }
                        }

                        if (!string.IsNullOrEmpty(chartSettings.Comment))
                        {
                            var paragraphs = chartSettings.Comment.Split(new[] { '\n' });
                            foreach (var paragraph in paragraphs)
                            {
                                _doc.Append(new PdfTable(new List<PdfTableColumn>() { new PdfTableColumn(RenderWidth) }, 1,
                                    (r, c) => new PdfTableCell(paragraph, FontName, 9, FontStyle.Regular, TextColor, TableBg1Color)));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each curve group that has a heat map, and then for each that has a bin chart,
        /// requests a page and places that image at a fixed 110 mm square. A name map, and for bin
        /// charts also a legend, is placed to the right when present.
        /// </summary>
        private void AppendImages(ReportEvaluationItemBase item, ReportToolSettingItem itemSettings)
        {
            const int imageSize = 110;
            foreach (var g in item.CurveGroups)
            {
                if (itemSettings.HaveHeatMaps)
                {
                    // The test asks whether any settings group selects heat maps, not this curve
                    // group. Once one does, every curve group with a heat map is drawn.
                    if (itemSettings.Groups.Any((g) => g.HeatMapSettings.Selected))
                    {
                        var heatMap = (g.Images.FirstOrDefault(i => i is ReportImageItemHeatMap) as ReportImageItemHeatMap)?.HeatMap;

                        if (heatMap is not null)
                        {
                            var antibodyNameMap = (g.Images.FirstOrDefault(i => i is ReportImageItemAntibodyNameMap) as ReportImageItemAntibodyNameMap)?.AntibodyNameMapImage;
                            var hasAntibodyNameMap = antibodyNameMap is not null;
                            AppendPageBreakIfNeeded();
                            // The 'Heat maps' heading is added only when the first curve group has
                            // a heat map. If it has none, later heat maps appear without the
                            // heading.
                            if (item.CurveGroups.IndexOf(g) == 0)
                            {
                                _doc.Append(new PdfParagraph("Heat maps", FontName, 11, FontStyle.Bold, HeaderColor));
                            }
                            _doc.AppendCentered(new PdfParagraph(g.GroupKey, FontName, 10, FontStyle.Regular, TextColor));

                            // Without a name map, the 110 mm image is centred at x = (182 - 110) /
                            // 2 = 36 mm. Otherwise it starts at x 0, and the name map goes 3 mm to
                            // its right.
                            var posX = hasAntibodyNameMap ? 0f : (RenderWidth - imageSize) / 2;

                            // Image data is held as Base64 text and decoded into a memory stream
                            // for the document.
                            using (var fileOut = new MemoryStream(Convert.FromBase64String(heatMap.Data)))
                            {
                                _doc.Append(new PdfImage(fileOut, posX, TopMargin, imageSize, imageSize));
                                posX += imageSize + 3;
                            }

                            if (hasAntibodyNameMap)
                            {
                                using (var fileOut = new MemoryStream(Convert.FromBase64String(antibodyNameMap.Data)))
                                {
                                    var image = Image.FromStream(fileOut);
                                    // The name map is drawn at a quarter of its pixel width in
                                    // millimetres, capped at the 69 mm beside the heat map (182 -
                                    // 110 - 3). Its height keeps the aspect ratio: a 400 by 600
                                    // pixel image gives min(100, 69) = 69 mm wide and 103.5 mm
                                    // tall.
                                    var width = Math.Min(image.Width / 4f, RenderWidth - imageSize  - 3f);
                                    var height = image.Height * width / image.Width;
                                    fileOut.Position = 0;
                                    _doc.Append(new PdfImage(fileOut, posX, TopMargin, width, height));
                                }
                            }
                        }
                    }
                }
            }

            foreach (var g in item.CurveGroups)
            {
                if (itemSettings.HaveBinCharts)
                {
                    if (itemSettings.Groups.Any((g) => g.BinChartSettings.Selected))
                    {
                        var binChart = g.Images.FirstOrDefault(i => i is ReportImageItemBinChart) as ReportImageItemBinChart;

                        if (binChart is not null)
                        {
                            var antibodyNameMap = (g.Images.FirstOrDefault(i => i is ReportImageItemAntibodyNameMap) as ReportImageItemAntibodyNameMap)?.AntibodyNameMapImage;
                            var hasAntibodyNameMap = antibodyNameMap is not null;
                            var hasLegend = binChart.BinChartLegend is not null;
                            AppendPageBreakIfNeeded();
                            if (item.CurveGroups.IndexOf(g) == 0)
                            {
                                _doc.Append(new PdfParagraph("Bin charts", FontName, 11, FontStyle.Bold, HeaderColor));
                            }

                            // The bin chart is centred only when there is neither a name map nor a
                            // legend. After each image, posX moves past it plus 3 mm, so the
                            // images sit side by side.
                            var posX = (hasAntibodyNameMap || hasLegend) ? 0f : (RenderWidth - imageSize) / 2;
                            _doc.AppendCentered(new PdfParagraph(g.GroupKey, FontName, 10, FontStyle.Regular, TextColor));
                            using (var fileOut = new MemoryStream(Convert.FromBase64String(binChart.BinChart.Data)))
                            {
                                _doc.Append(new PdfImage(fileOut, posX, TopMargin, imageSize, imageSize));
                                posX += imageSize + 3;
                            }

                            if (hasAntibodyNameMap)
                            {
                                using (var fileOut = new MemoryStream(Convert.FromBase64String(antibodyNameMap.Data)))
                                {
                                    var image = Image.FromStream(fileOut);
                                    var width = Math.Min(image.Width / 4f, RenderWidth - imageSize - 3f);
                                    var height = image.Height * width / image.Width;
                                    fileOut.Position = 0;
                                    _doc.Append(new PdfImage(fileOut, posX, TopMargin, width, height));
                                    posX += width + 3f;
                                }
                            }

                            if (hasLegend)
                            {
                                using (var fileOut = new MemoryStream(Convert.FromBase64String(binChart.BinChartLegend.Data)))
                                {
                                    var image = Image.FromStream(fileOut);
                                    // Sized the same way as the name map: a quarter of its pixel
                                    // width in millimetres, at most 69 mm, with the aspect ratio
                                    // kept.
                                    var width = Math.Min(image.Width / 4f, RenderWidth - imageSize - 3f);
                                    var height = image.Height * width / image.Width;
                                    fileOut.Position = 0;
                                    _doc.Append(new PdfImage(fileOut, posX, TopMargin, width, height));
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Renders each settings table that has at least one selected row, using only the selected
        /// rows and columns, split into blocks of up to 30 rows and 6 columns. Settings tables
        /// match item.Tables by position.
        /// </summary>
        private void AppendTables(ReportEvaluationItemBase item, ReportToolSettingItem itemSettings)
        {
            // Render tables
            foreach (var table in itemSettings.Tables.Where(t => t.AnyRowSelected()))
            {
                var dataTable = item.Tables[itemSettings.Tables.IndexOf(table)];

                var rowItems = dataTable.Grid.Rows
                    .Where((r, i) => table.IsRowSelected(i))
                    .ToList();

                var colItems = dataTable.Grid.Columns
                    .Where((c, i) => table.IsColumnSelected(i))
                    .ToList();

                var rowCount = rowItems.Count;
                var rows = Split(rowItems, 30);
                var cols = Split(colItems, 6).ToList();

                // Small tables stay together. For example, 10 rows in 8 columns make 2 column
                // blocks, and 2 × 10 = 20 ≤ 24, so only the first block gets a page break and
                // heading. Otherwise every block starts a page, and each block after the first is
                // headed '(continued)'.
                var inOnePage = cols.Count * rowCount <= 24;

                var hideSubsequentCaptions = true;
                // Counts 30-row blocks so that row numbers continue across blocks; the second
                // block's first row is numbered 31.
                var angleIndex = 0;

                foreach (var rr in rows)
                {
                    foreach (var cs in cols)
                    {
                        if (inOnePage)
                        {
                            if (hideSubsequentCaptions)
                            {
                                AppendPageBreakIfNeeded();
                                _doc.Append(new PdfParagraph(table.Name, FontName, 11, FontStyle.Bold, HeaderColor));
                            }
                        }
                        else
                        {
                            AppendPageBreakIfNeeded();
                            _doc.Append(new PdfParagraph(table.Name + (hideSubsequentCaptions ? "" : " (continued)"),
                                FontName, 11, FontStyle.Bold, HeaderColor));
                        }
                        var colWidths = CreateColumnWidths(cs);
                        // Lambdas capture variables, not values. This local copy keeps the block's
                        // offset even if the callback runs after angleIndex has changed.
                        var angleIndex1 = angleIndex;
                        // The extra row holds the column headers.
                        _doc.Append(new PdfTable(colWidths, rr.Count + 1, (r, c) => RowData(r, c, rr, cs, (angleIndex1 * 30), dataTable)), -1f, 1f);
                        hideSubsequentCaptions = false;
                    }
                    angleIndex++;
                }
            }
        }

        /// <summary>
        /// Builds the widths for one table block: a 10 mm numbered column, then each column's fixed
        /// width looked up by header, with the remaining width shared equally. For headers Run,
        /// Channel, A and B, 10 + 15 are fixed and 182 - 10 - 25 = 147 mm is left, so A and B get
        /// 73.5 mm each. When every header is fixed, the widths stay as they are.
        /// </summary>
        private static List<PdfTableColumn> CreateColumnWidths(IList<ReportTableColumn> cols)
        {
            var cellIndent = new PdfTableColumn(ImmobilizationTableRowHeight);

            // Fixed width columns first
            var fixedWidths = cols.Select(c => c.Header).Select(h =>
                FixedColumnWidths.TryGetValue(h, out var w) ? w : float.NaN).ToList();

            // If there are any floating width columns - decide and care
            if (fixedWidths.Any(float.IsNaN))
            {
                var fixedSize = fixedWidths.Where(w => !float.IsNaN(w)).Sum();

                var remainingWidth = RenderWidth - cellIndent.Width - fixedSize;
                var unknownWidthColumnCount = fixedWidths.Count(float.IsNaN);
                var uWidth = remainingWidth / unknownWidthColumnCount;

                fixedWidths = fixedWidths.Select(w => float.IsNaN(w) ? uWidth : w).ToList();
            }

            var colWidths = new List<PdfTableColumn>() { cellIndent };
            colWidths.AddRange(fixedWidths.Select(w => new PdfTableColumn(w)));
            return colWidths;
        }


        /// <summary>
        /// Cell callback for a data table block. Row 0 holds the headers and column 0 the row
        /// number; other cells format the source cell found by the column's index in the full grid.
        /// Kinetics/affinity tables style a whole row by its acceptance state, looked up by that
        /// row's index in the full grid.
        /// </summary>
        private static PdfTableCell RowData(int row, int col,
            List<ReportTableRow> rows, List<ReportTableColumn> cols, int rowOffset, ReportTable dataTable)
        {
            if (col == 0 && row == 0) // Header for cell indent
                return new PdfTableCell("#", FontName, 9, FontStyle.Regular, Color.White, TableHeaderColor);

            var bg = row % 2 == 0 ? TableBg1Color : Color.White;

            var cellAcceptanceStates = (dataTable as ReportTableKineticsAffinity)?.AcceptanceStates;
            var acceptanceState = cellAcceptanceStates == null || row == 0
                ? AcceptanceState.Undecided
                : cellAcceptanceStates[dataTable.Grid.Rows.IndexOf(rows[row - 1])];

            FontStyle fontStyle = AcceptanceStateFontStyle(acceptanceState);
            var color = AcceptanceStateColor(acceptanceState);

            if (col == 0) // Row header
                return new PdfTableCell((row + rowOffset).ToString(), FontName, 9, fontStyle, color, bg);

            var ch = cols[col - 1];
            var sourceCol = dataTable.Grid.Columns.IndexOf(ch);

            if (row == 0) // Column header
                return new PdfTableCell($"{ch.TopHeader} {ch.Header}", FontName, 9, FontStyle.Regular, Color.White,
                    TableHeaderColor);

            return new PdfTableCell(TableCellFormatter.Format(rows[row - 1].RowCells[sourceCol], ch), FontName, 9,
                fontStyle, color, bg);
        }

        /// <summary>
        /// Accepted rows are green, rejected rows red, and any other state black.
        /// </summary>
        private static Color AcceptanceStateColor(AcceptanceState acceptanceState)
        {
            switch (acceptanceState)
            {
                case AcceptanceState.Accepted:
                    return Color.Green;
                case AcceptanceState.Rejected:
                    return Color.Red;
                default:
                    return Color.Black;
            }
        }

        /// <summary>
        /// Accepted rows are bold, rejected rows struck out, and any other state regular; this is
        /// paired with the colour from AcceptanceStateColor.
        /// </summary>
        private static FontStyle AcceptanceStateFontStyle(AcceptanceState acceptanceState)
        {
            switch (acceptanceState)
            {
                case AcceptanceState.Accepted:
                    return FontStyle.Bold;
                case AcceptanceState.Rejected:
                    return FontStyle.Strikeout;
                default:
                    return FontStyle.Regular;
            }
        }

        /// <summary>
        /// Lazily yields consecutive copies of at most chunkSize items. For example, 65 items with
        /// size 30 give chunks of 30, 30 and 5, and an empty list yields nothing.
        /// </summary>
        private static IEnumerable<List<T>> Split<T>(List<T> items, int chunkSize)
        {
            for (var i = 0; i < items.Count; i += chunkSize)
            {
                yield return items.GetRange(i, Math.Min(chunkSize, items.Count - i));
            }
        }

        /// <summary>
        /// Every page break in the builder goes through here. While the flag set by Build is true,
        /// the first call clears it and adds no break; every later call appends a page break.
        /// </summary>
        private void AppendPageBreakIfNeeded()
        {
            if (_ignoreFirstPageBreak)
            {
                _ignoreFirstPageBreak = false;
                return;
            }

            _doc.AppendPageBreak();
        }
    }
}
