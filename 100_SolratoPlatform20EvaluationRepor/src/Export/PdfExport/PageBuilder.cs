/*
 * Lays out a PDF evaluation report on an IPdfDocument from a ReportExportModel, adding content to
 * the document in the order it should appear. Build registers per-page headers and footers, then
 * writes title lines, optional property tables, signatures, per-run tables and method summaries,
 * the audit trail and notes, and finally each selected evaluation item with its thumbnails,
 * charts, heat maps, bin charts and data tables. Page breaks all go through
 * AppendPageBreakIfNeeded, which a shared flag can tell to skip exactly one break. A footer table
 * records which item starts on which page, and the footer callback reads it while the document is
 * rendered.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects.MethodSummary;
using PdfExporter.API;

namespace Solrato.Platform20.Evaluation.ReportToolBusiness.Models.Export.PdfExport
{
    /// <summary>
    /// Holds per-export state in its fields, so each instance is meant for one Build call on one
    /// document.
    /// </summary>
    internal class PageBuilder
    {
        /// <summary>
        /// Page geometry is in millimetres, the unit of the A4 sheet size given below; every margin
        /// is 14.
        /// </summary>
        public const float LeftMargin = 14;
        public const float RightMargin = 14;
        public const float TopMargin = 14;
        public const float BottomMargin = 14;
        public const float A4Width = 210;
        public const float A4Height = 297;
        /// <summary>
        /// Besides the immobilization row height, this value is the y position of the top header
        /// lines and the width of the row-number column in data tables.
        /// </summary>
        public const float ImmobilizationTableRowHeight = 10;
        /// <summary>
        /// 210 - 14 - 14 = 182 wide and 297 - 14 - 14 = 269 high; most full-width tables and images
        /// are sized to this 182.
        /// </summary>
        public const float RenderWidth = A4Width - LeftMargin - RightMargin;
        public const float RenderHeight = A4Height - TopMargin - BottomMargin;

        /// <summary>
        /// Shared colour palette: header text, table header backgrounds, the shading of alternate
        /// rows and the header/footer text.
        /// </summary>
        public static readonly Color TextColor = Color.Black;
        public static readonly Color HeaderColor = Color.FromArgb(0x364756);
        public static readonly Color TableHeaderColor = Color.FromArgb(0x364756);
        public static readonly Color TableBg1Color = Color.FromArgb(0xF9FAFB);
        public static readonly Color FooterHeaderColor = Color.FromArgb(0x516A81);
        
        private const string FontName = "Arial";

        /// <summary>
        /// Widths for data-table columns whose header text matches a key exactly; any other header
        /// shares whatever width is left (see CreateColumnWidths).
        /// </summary>
        private static readonly IDictionary<string, float> FixedColumnWidths = new Dictionary<string, float>
                                                                {
                                                                    {"Run", 10},
                                                                    {"Group", 12},
                                                                    {"Cycle", 12},
                                                                    {"Channel", 15},
                                                                    {"Flow cell", 17},
                                                                    {"Fit message", 80}
                                                                };

        private readonly ReportExportModel _model;
        private readonly IPdfDocument _doc;
        /// <summary>
        /// When true, the next AppendPageBreakIfNeeded call adds no break and only clears the flag,
        /// so one set suppresses exactly one break.
        /// </summary>
        private bool _ignoreNextPageBreak;

        /// <summary>
        /// Maps the page where each evaluation item starts to that item's name; filled in
        /// AppendEvaluationItems and read by the footer callback.
        /// </summary>
        private readonly ItemSpecificFooterTable _itemSpecificFooterTable = new ItemSpecificFooterTable();

        /// <summary>
        /// Only stores the document and model; nothing is written until Build is called.
        /// </summary>
        internal PageBuilder(IPdfDocument doc, ReportExportModel model)
        {
            _doc = doc;
            _model = model;
        }

        /// <summary>
        /// Writes the whole report in one pass; the call order below is the order of content in the
        /// PDF.
        /// </summary>
        internal void Build()
        {
            _doc.AppendMetaData(_model.AuthorName, _model.ReportEvaluation.EvaluationName);
            // Registered before any content so the callbacks can be applied to every page, each
            // receiving the page number and page total.
            AddHeadersAndFooters();
            _doc.Append(new PdfParagraph("Solrato Insight Evaluation", FontName, 14, FontStyle.Bold, HeaderColor));
            _doc.Append(new PdfParagraph(_model.ReportEvaluation.EvaluationName, FontName, 11, FontStyle.Regular, TextColor));
            _doc.Append(new PdfEmptyLine());
            // True only when none of the optional front sections (regulated procedure, evaluation
            // or run properties, notes) will be written.
            _ignoreNextPageBreak =
                !_model.IsPublishedProcedure &&
                !_model.Settings.IncludeEvaluationProperties &&
                !_model.Settings.IncludeRunProperties &&
                String.IsNullOrEmpty(_model.Settings.Comment);

            // The property-list methods return sequences; ToList is needed because
            // AppendPropertyTable indexes into them by row.
            if (_model.IsPublishedProcedure)
                AppendPropertyTable("Regulated procedure", _model.PublishedProcedurePropertiesToShow().ToList());
            if (_model.Settings.IncludeEvaluationProperties)
                AppendPropertyTable("Evaluation", _model.EvaluationPropertiesToShow().ToList());
            // Prints something only for a published procedure with evaluation properties included;
            // the method checks this itself.
            AppendEvaluationAppliedSignatures();

            if (_model.Settings.IncludeRunProperties)
            {
                _doc.Append(new PdfParagraph("Run(s) in this evaluation", FontName, 11, FontStyle.Bold, HeaderColor));

                // Run index i is also passed to RunPropertiesToShow, ChipPropertiesToShow and the
                // immobilization and method-summary methods, which all look up
                // DetailedRunInfos[i].
                for (int i = 0; i < _model.ReportEvaluation.EvaluationProperties.DetailedRunInfos.Count; i++)
                {
                    // Each run after the first starts a new page; the first run follows the
                    // "Run(s)" heading directly, and its immobilization table still gets its own
                    // break inside AddImmobilizationTable.
                    if (i > 0)
                        AppendPageBreakIfNeeded();

                    AppendPropertyTable("Run " + (i + 1), _model.RunPropertiesToShow(i).ToList());
                    AppendPropertyTable("Chip information", _model.ChipPropertiesToShow(i).ToList());
                    AddImmobilizationTable(i);
                    AppendMethodInfo(i);
                }
            }

            AppendAuditTrail();
            AppendReportNotes();

            // Evaluation items come last; each one forces its own page break.
            AppendEvaluationItems();
        }

        /// <summary>
        /// The export time is formatted once here, so every page shows the same timestamp rather
        /// than the time each page was rendered.
        /// </summary>
        private void AddHeadersAndFooters()
        {
            string topLeftHeader = _model.ReportEvaluation.EvaluationName;
            string topRightHeader = "Exported: " + ExportFormatting.FormatDateAndTime(DateTime.Now);

            // The two top lines sit at y = 10 (the row-height constant) with x = 14 and x = 155;
            // the footers below sit at y = 288.
            _doc.AppendOnEveryPage((page, pageTotal) => new PdfFixedParagraph(topLeftHeader, LeftMargin, ImmobilizationTableRowHeight, FontName, 8, FontStyle.Regular, FooterHeaderColor));
            _doc.AppendOnEveryPage((page, pageTotal) => new PdfFixedParagraph(topRightHeader, 155, ImmobilizationTableRowHeight, FontName, 8, FontStyle.Regular, FooterHeaderColor));
            // The page callback fills in both numbers, e.g. "Page 3 of 7".
            _doc.AppendOnEveryPage((page, pageTotal) => new PdfFixedParagraph(String.Format("Page {0} of {1}", page, pageTotal), 180, 288, FontName, 8, FontStyle.Regular, FooterHeaderColor));
            // Shows the name of the evaluation item that covers this page, as recorded in
            // _itemSpecificFooterTable by AppendEvaluationItems.
            _doc.AppendOnEveryPage((page, pageTotal) => new PdfFixedParagraph(_itemSpecificFooterTable.FooterOnPage(page), LeftMargin, 288, FontName, 8, FontStyle.Regular, FooterHeaderColor));
        }

        /// <summary>
        /// Writes a signature table after the evaluation properties, only for a published procedure
        /// whose evaluation properties are included.
        /// </summary>
        private void AppendEvaluationAppliedSignatures()
        {
            if (!_model.IsPublishedProcedure || !_model.Settings.IncludeEvaluationProperties)
                return;
            List<ReportEvaluationAppliedSignatureInfo> rows = _model.ReportEvaluation.EvaluationProperties.EvaluationAppliedSignatures;
            // Column widths 25 + 40 + 25 + 25 + 67 add up to 182, the full RenderWidth.
            var commentsWidth = 67;
            _doc.Append(new PdfParagraph("Signatures", FontName, 11, FontStyle.Bold, HeaderColor));
            // An empty signature list still gets the heading, with a one-line "No Signatures" note
            // in place of the table.
            if (rows.Count == 0)
            {
                _doc.Append(new PdfParagraph("No Signatures", FontName, 9, FontStyle.Regular, TextColor));
            }
            else
            {
                List<PdfTableColumn> cols = new List<float> {25, 40, 25, 25, commentsWidth}.Select(w => new PdfTableColumn(w)).ToList();
                // One extra row is requested for the header; EvaluationAppliedSignatureInfo maps
                // row r > 0 to rows[r - 1].
                _doc.Append(new PdfTable(cols, rows.Count + 1, (r, c) => EvaluationAppliedSignatureInfo(r, c, rows)), 1);
                // Only the table case asks for a break after the signatures; the "No Signatures"
                // case leaves the following content on the same page.
                AppendPageBreakIfNeeded();
            }
            _doc.Append(new PdfEmptyLine());
        }

        /// <summary>
        /// Cell callback for the signature table: row 0 gives white-on-dark headers for columns 0
        /// to 4, and later rows give signature data.
        /// </summary>
        private PdfTableCell EvaluationAppliedSignatureInfo(int row, int col, List<ReportEvaluationAppliedSignatureInfo> rows)
        {
            if (row == 0)
            {
                switch (col)
                {
                    case 0: return new PdfTableCell("Signature", FontName, 9, FontStyle.Regular, Color.White, TableHeaderColor);
                    case 1: return new PdfTableCell("User", FontName, 9, FontStyle.Regular, Color.White, TableHeaderColor);
                    case 2: return new PdfTableCell("Date", FontName, 9, FontStyle.Regular, Color.White, TableHeaderColor);
                    case 3: return new PdfTableCell("Decision", FontName, 9, FontStyle.Regular, Color.White, TableHeaderColor);
                    case 4: return new PdfTableCell("Comment", FontName, 9, FontStyle.Regular, Color.White, TableHeaderColor);
                }
            }
            // Even rows are shaded, so the first data row (row 1) is white, row 2 shaded, and so
            // on.
            Color rowBackground = row % 2 == 0 ? TableBg1Color : Color.White;
            // Row 0 is the header, so data row r reads list index r - 1.
            var item = rows[row - 1];
            switch (col)
            {
                case 0: return new PdfTableCell(item.Purpose, FontName, 9, FontStyle.Regular, Color.Black, rowBackground);
                // User and date are formatted by ExportFormatting so they look the same as in the
                // audit trail.
                case 1: return new PdfTableCell(ExportFormatting.FormatNameAndIdentity(item.SignedByUserFullName, item.SignedByUserIdentityName), FontName, 9, FontStyle.Regular, Color.Black, rowBackground);
                case 2: return new PdfTableCell(ExportFormatting.FormatDateAndTime(item.SignatureDate), FontName, 9, FontStyle.Regular, Color.Black, rowBackground);
                case 3: return new PdfTableCell(item.Decision, FontName, 9, FontStyle.Regular, Color.Black, rowBackground);
                case 4: return new PdfTableCell(item.Comment, FontName, 9, FontStyle.Regular, Color.Black, rowBackground);
                // Columns beyond the five defined ones get an empty cell.
                default: return new PdfTableCell("", FontName, 9, FontStyle.Regular, Color.Black, rowBackground);
            }
        }

        /// <summary>
        /// Writes a heading and a two-column name/value table with no header row; row r shows
        /// properties[r], and an empty list gives a zero-row table under the heading.
        /// </summary>
        private void AppendPropertyTable(string heading, List<PropertyPair> properties)
        {
            _doc.Append(new PdfParagraph(heading, FontName, 11, FontStyle.Bold, HeaderColor));
            List<PdfTableColumn> cols = new List<PdfTableColumn>();
            // Two columns of 91 add up to the 182 RenderWidth.
            cols.Add(new PdfTableColumn(91.0f));
            cols.Add(new PdfTableColumn(91.0f));
            Func<int, int, PdfTableCell> propertyTable = (row, col) => new PdfTableCell(col == 0 ? properties[row].Name : properties[row].Value,
                                                                                         FontName, 9, FontStyle.Regular,
                                                                                         TextColor, Color.White,
                                                                                         TableCellVerticalAlign.Top);
            var t = new PdfTable(cols, properties.Count(), propertyTable);
            _doc.Append(t);
            _doc.Append(new PdfEmptyLine());
        }

        /// <summary>
        /// Writes the immobilization table for one run, one row per flow-cell channel, after a page
        /// break and a heading.
        /// </summary>
        private void AddImmobilizationTable(int runIndex)
        {
            // The first flow cell is read for the channel count and the timestamp header, so every
            // run needs at least one flow cell; all flow cells are treated as having the first
            // one's channel layout.
            var flowCells = _model.ReportEvaluation.EvaluationProperties.DetailedRunInfos[runIndex].ChipFlowCells;
            // With a single channel per flow cell the channel column is dropped and the flow-cell
            // column widens from 10 to 16.
            var singleChannel = flowCells[0].FlowCellChannels.Count == 1;

            AppendPageBreakIfNeeded();
            _doc.Append(new PdfParagraph("Run " + (runIndex + 1) + " - Immobilization results", FontName, 11, FontStyle.Bold, HeaderColor));
            _doc.Append(new PdfEmptyLine());

            // Column widths are worked out by ExportTableColumns from the A4 width and margins;
            // columns added with AddAvailableWidthColumn get their width from it rather than from
            // a fixed number.
            var tableColumns = new ExportTableColumns<ImmobilizationTableRow>(A4Width, LeftMargin, RightMargin);
            var exportTableRows = new List<ImmobilizationTableRow>();
            // The table is built over the still-empty row list; rows added to exportTableRows
            // below show up in it because it holds that same list.
            var exportTable = new ExportTable<ImmobilizationTableRow>(tableColumns, exportTableRows);

            var flowCellColumnWidth = singleChannel ? 16 : 10;

            // Row-header columns are drawn with header styling on every row (see
            // CreatePdfImmobilizationTableRowCell).
            tableColumns.AddRowHeaderColumn("Flow cell", flowCellColumnWidth, r => r.FlowCell, TableCellHorizontalAlign.Center);

            if (!singleChannel)
            {
                tableColumns.AddRowHeaderColumn("Ch", 10, r => r.Channel, TableCellHorizontalAlign.Center);
            }

            tableColumns.AddAvailableWidthColumn("Sensorgram type", r => r.SensorgramType, TableCellHorizontalAlign.Center);
            tableColumns.AddAvailableWidthColumn("Ligand", r => r.Ligand, TableCellHorizontalAlign.Center);
            tableColumns.AddColumn("MW (Da)", 16, r => r.MolecularWeight, TableCellHorizontalAlign.Right);
            tableColumns.AddColumn("Level (RU)", 16, r => r.Level, TableCellHorizontalAlign.Right);
            tableColumns.AddColumn("Run name", 48, r => r.RunName, TableCellHorizontalAlign.Center);
            // The timestamp column's header text comes from the first flow cell.
            tableColumns.AddColumn(flowCells[0].FlowCellChannelsTimestampHeaderText, 32, r => r.TimeStamp, TableCellHorizontalAlign.Center);

            // Read only after every column has been added, so the widths are final.
            var cols = tableColumns.Columns.Select(c => new PdfTableColumn(c.Width)).ToList();

            // Flow cells are numbered from 1. AddRange runs the Select at once, so each row
            // captures the current index even though the lambda refers to the changing variable.
            var flowCellIndex = 0;
            foreach (var flowCell in flowCells)
            {
                flowCellIndex++;
                exportTableRows.AddRange(flowCell.FlowCellChannels.Select(c => new ImmobilizationTableRow(flowCellIndex, c)));
            }

            // Local function so the table callback can reach exportTable; the PDF library calls it
            // per (row, column).
            PdfTableCell Row(int r, int c) => CreatePdfImmobilizationTableRowCell(r, c, exportTable);

            // The row count comes from ExportTable; CreatePdfImmobilizationTableRowCell treats row
            // 0 as the header row.
            _doc.Append(new PdfTable(cols, exportTable.RowCount, Row), ImmobilizationTableRowHeight, 1);
            _doc.Append(new PdfEmptyLine());
        }

        /// <summary>
        /// Cell callback for the immobilization table: takes the text from ExportTable and picks
        /// header styling for row 0 and for any RowHeader column, and normal shaded-or-white
        /// styling otherwise.
        /// </summary>
        private static PdfTableCell CreatePdfImmobilizationTableRowCell(int row, int col, ExportTable<ImmobilizationTableRow> exportTable)
        {
            var rowBackground = row % 2 == 0 ? TableBg1Color : Color.White;
            var value = exportTable.GetValue(row, col);

            // ElementAt walks the column sequence to find column index col, which gives its type
            // and alignment.
            var column = exportTable.TableColumns.Columns.ElementAt(col);

            if (row == 0 || column.TableColumnType == ExportTableColumnType.RowHeader)
            {
                return CreateTableHeaderCell(value, column.HorizontalAlign);
            }

            return CreateTableCell(value, rowBackground, column.HorizontalAlign);
        }

        /// <summary>
        /// Body cell in 9-point regular black text on the given background.
        /// </summary>
        private static PdfTableCell CreateTableCell(string text, Color backgroundColor, TableCellHorizontalAlign horizontalAlign)
        {
            return new PdfTableCell(text, FontName, 9, FontStyle.Regular, TextColor, backgroundColor, horizontalAlign: horizontalAlign);
        }

        /// <summary>
        /// Header cell in white 9-point text on TableHeaderColor.
        /// </summary>
        private static PdfTableCell CreateTableHeaderCell(string text, TableCellHorizontalAlign horizontalAlign)
        {
            return new PdfTableCell(text, FontName, 9, FontStyle.Regular, Color.White, TableHeaderColor, horizontalAlign: horizontalAlign);
        }

        /// <summary>
        /// Writes the method summary for run i; runs without a RunMethodSummary are skipped with no
        /// heading and no page break.
        /// </summary>
        private void AppendMethodInfo(int i)
        {
            ReportDetailedRunInfo detailedRunInfo = _model.ReportEvaluation.EvaluationProperties.DetailedRunInfos[i];
            if (detailedRunInfo.RunMethodSummary == null)
                return;

            AppendPageBreakIfNeeded();

            _doc.Append(new PdfParagraph("Run " + (i + 1) + " - Method summary", FontName, 11, FontStyle.Bold, HeaderColor));

            _doc.Append(new PdfEmptyLine());

            foreach (var assayStepSummary in detailedRunInfo.RunMethodSummary.AssayStepSummaries)
            {
                // The step heading is the cycle count followed by a space and the step name.
                var header = assayStepSummary.NumberOfCycles + " ";
                _doc.Append(new PdfParagraph(header + assayStepSummary.Name, FontName, 10, FontStyle.Bold, TextColor));
                _doc.Append(new PdfEmptyLine());
                foreach (var commandSummary in assayStepSummary.Commands)
                {
                    // Each command prints its name in bold and its values comma-joined beneath it,
                    // both indented 10 from the left.
                    _doc.Append(new PdfParagraph(commandSummary.CommandName, FontName, 9, FontStyle.Bold, TextColor), 
                        new Offset(10, 0));
                    _doc.Append(new PdfParagraph(string.Join(", ", commandSummary.Values), FontName, 9, FontStyle.Regular, TextColor), new Offset(10, 0));
                    _doc.Append(new PdfEmptyLine());

                }
            }
        }

        /// <summary>
        /// Writes the audit-trail table, only for a published procedure with evaluation properties
        /// included, the same condition used for signatures.
        /// </summary>
        private void AppendAuditTrail()
        {
            if (!_model.IsPublishedProcedure || !_model.Settings.IncludeEvaluationProperties)
                return;

            AppendPageBreakIfNeeded();
            _doc.Append(new PdfParagraph("Audit trail", FontName, 11, FontStyle.Bold, HeaderColor));
            // The three text columns share what the fixed 15, 20 and 25 leave: (182 - 60) / 3 =
            // about 40.67 each.
            float columnWidtht = (RenderWidth - 15 - 20 - 25) / 3.0f;
            List<PdfTableColumn> cols =
                new List<float>
                    { 15, 20, 25, columnWidtht, columnWidtht, columnWidtht }.Select(w => new PdfTableColumn(w)).ToList();
            List<ReportAuditTrailEvaluationVersion> rows = _model.ReportEvaluation.AuditTrail.AuditTrailEvaluationVersions;
            // One more row than there are versions, for the header row handled in AuditData.
            _doc.Append(new PdfTable(cols, rows.Count + 1, (r, c) => AuditData(r, c, rows)));
        }

        /// <summary>
        /// Cell callback for the audit table: row 0 gives the six headers, and row r &gt; 0 shows
        /// version rows[r - 1].
        /// </summary>
        private PdfTableCell AuditData(int row, int col, List<ReportAuditTrailEvaluationVersion> rows)
        {
            if (row == 0)
            {
                switch (col)
                {
                    case 0: return new PdfTableCell("Version", FontName, 9, FontStyle.Regular, Color.White, TableHeaderColor);
                    case 1: return new PdfTableCell("Status", FontName, 9, FontStyle.Regular, Color.White, TableHeaderColor);
                    case 2: return new PdfTableCell("Date", FontName, 9, FontStyle.Regular, Color.White, TableHeaderColor);
                    case 3: return new PdfTableCell("Name", FontName, 9, FontStyle.Regular, Color.White, TableHeaderColor);
                    case 4: return new PdfTableCell("Changes", FontName, 9, FontStyle.Regular, Color.White, TableHeaderColor);
                    case 5: return new PdfTableCell("Version comment", FontName, 9, FontStyle.Regular, Color.White, TableHeaderColor);
                }
            }
            Color rowBackground = row % 2 == 0 ? TableBg1Color : Color.White;
            var item = rows[row - 1];
            switch (col)
            {
                // A version number of -1 or lower shows as an empty cell; 0 and above are
                // formatted as integers.
                case 0: return new PdfTableCell(item.EvaluationVersionNumber > -1 ? Formatter.FormatInteger(item.EvaluationVersionNumber) : String.Empty, FontName, 9, FontStyle.Regular, Color.Black, rowBackground);
                // Unsaved changes show "Unsaved" whatever the stored status is.
                case 1: return new PdfTableCell(item.HasUnsavedChanges ? "Unsaved" : item.Status, FontName, 9, FontStyle.Regular, Color.Black, rowBackground);
                case 2: return new PdfTableCell(ExportFormatting.FormatDateAndTime(item.ModifiedDate), FontName, 9, FontStyle.Regular, Color.Black, rowBackground);
                case 3: return new PdfTableCell(ExportFormatting.FormatNameAndId(item.ModifiedByFullName, item.ModifiedByIdentityName), FontName, 9, FontStyle.Regular, Color.Black, rowBackground);
                // Lists the Action of every audit entry in this version comma-separated, or "No
                // logged changes" when there are none.
                case 4: return new PdfTableCell(item.AuditTrailEntries.Count == 0 ? "No logged changes" : string.Join(", ", item.AuditTrailEntries.Select(e => e.Action)), FontName, 9, FontStyle.Regular, Color.Black, rowBackground);
                case 5: return new PdfTableCell(item.Description, FontName, 9, FontStyle.Regular, Color.Black, rowBackground);
                default: return new PdfTableCell("", FontName, 9, FontStyle.Regular, Color.Black, rowBackground);
            }
        }

        /// <summary>
        /// Writes the report comment as "Notes" when it is not null or empty.
        /// </summary>
        private void AppendReportNotes()
        {
            if (!String.IsNullOrEmpty(_model.Settings.Comment))
            {
                // A break is asked for only if one of the optional front sections could have
                // written something before the notes.
                if (_model.IsPublishedProcedure || _model.Settings.IncludeEvaluationProperties || _model.Settings.IncludeRunProperties)
                    AppendPageBreakIfNeeded();
                _doc.Append(new PdfParagraph("Notes", FontName, 11, FontStyle.Bold, HeaderColor));
                // Each '\n'-separated line becomes its own single-cell, full-width shaded table,
                // so line breaks in the comment show up in the PDF.
                string[] paragraphs = _model.Settings.Comment.Split('\n');

                foreach (string paragraph in paragraphs)
                {
                    _doc.Append(new PdfTable(new List<PdfTableColumn> { new PdfTableColumn(RenderWidth) }, 1,
                        (r, c) => new PdfTableCell(paragraph, FontName, 9, FontStyle.Regular, TextColor, TableBg1Color)), -1);
                }
            }
        }

        /// <summary>
        /// Writes each evaluation item that has anything selected, each one starting on a new page
        /// with its name as title.
        /// </summary>
        private void AppendEvaluationItems()
        {
            for (var itemIndex = 0; itemIndex < _model.ReportEvaluation.EvaluationItems.Count; ++itemIndex)
            {
                var item = _model.ReportEvaluation.EvaluationItems[itemIndex];
                // Settings items are matched to evaluation items by position, so both lists must
                // be in the same order and Settings.Items must be at least as long.
                var itemSettings = _model.Settings.Items[itemIndex];

                if (itemSettings.IsNoneSelected())
                    continue;

                // Clearing the flag makes this break happen in any case; setting it after the
                // title stops the first section of the item from breaking again, so the title
                // shares a page with that section.
                _ignoreNextPageBreak = false;
                AppendPageBreakIfNeeded();
                _doc.Append(new PdfParagraph(item.Name, FontName, 14, FontStyle.Bold, HeaderColor));
                _ignoreNextPageBreak = true;
                // Records the page where this item starts, so the footer callback can print the
                // item name on it.
                _itemSpecificFooterTable.ItemFooter(_doc.CurrentPage(), item.Name);
                AppendThumbnails(item, itemSettings);
                AppendCharts(item, itemSettings);
                AppendImages(item, itemSettings);
                AppendTables(item, itemSettings);
            }
        }

        /// <summary>
        /// Lays out the selected groups' thumbnails in a grid of itemSettings.ColumnCount columns,
        /// breaking to a new page for each block of rowsPerPage rows.
        /// </summary>
        private void AppendThumbnails(ReportEvaluationItemBase item, ReportToolSettingItem itemSettings)
        {
            const int reservedCaptionHeight = 15;
            // Usable height per page: 269 - 15 - 14 = 240.
            var heightPerRow = RenderHeight - reservedCaptionHeight - TopMargin;
            const float thumbnailPadding = 5;
            const float thumbnailSpaceBetween = 3;
            const float SmallSensorgramMaxHeight = 76;
            const float SmallSensorgramMaxWidth = 75;

            // Only groups whose thumbnail is selected are drawn, but ThumbnailImage is given each
            // group's index in the full Groups list.
            var groupsWithSelectedThumbnail = itemSettings.Groups.Where(s => s.ThumbnailSettings.Selected).ToList();

            var totalThumbnailCount = groupsWithSelectedThumbnail.Count;

            if (totalThumbnailCount <= 0)
                return;

            var isKinetic = "ConcentrationModel".Equals(item.EvaluationItemType, StringComparison.Ordinal);

            var columns = itemSettings.ColumnCount;
            // Width shares RenderWidth minus 3 between columns, capped at 75: with 3 columns (182
            // - 6) / 3 = 58.67; with 2 columns (182 - 3) / 2 = 89.5 is capped to 75.
            var thumbnailWidth = Math.Min((RenderWidth - thumbnailSpaceBetween * (columns - 1)) / columns, SmallSensorgramMaxWidth);
            var thumbnailHeight = thumbnailWidth;

            var kineticsThumbnailsHeight = 3 * thumbnailHeight;

            // A concentration-model item gets rows three thumbnails tall, a detailed-thumbnail
            // item gets fixed 76-high rows, and other items get square thumbnails.
            var rowHeight = isKinetic ?
                kineticsThumbnailsHeight :
                itemSettings.IsDetailedThumbnailItem ? SmallSensorgramMaxHeight : thumbnailHeight;

            // Rows per page is the whole number of rows that fit in 240, reduced by one if the
            // 5-unit padding between rows pushes them past it. With width 58.67: 240 / 58.67 =
            // 4.09 gives 4, and 4 * 58.67 + 3 * 5 = 249.7 > 240 gives 3. With 75: 3 rows use 3 *
            // 75 + 2 * 5 = 235 and stay 3.
            var rowsPerPage = (int)(heightPerRow / rowHeight);

            if (rowsPerPage * rowHeight + (rowsPerPage - 1) * thumbnailPadding > heightPerRow)
            {
                rowsPerPage--;
            }

            // Images are asked for at 4.5 pixels per unit, e.g. 75 becomes 337 pixels wide.
            var thumbnailPixelWidth = (int)(thumbnailWidth * 4.5f);
            var thumbnailPixelHeight = (int)(rowHeight * 4.5f);

            // Equals the number of thumbnail rows, ceil(count / columns); this is enough outer
            // iterations, since the inner loops return once every selected thumbnail is placed.
            var pageCount = (int)Math.Ceiling(totalThumbnailCount / (double)columns);

            var sensorgramGroupIndex = 0;

            for (var page = 0; page < pageCount; page++)
            {
                // Every block of rows starts with a break; the first one is normally suppressed by
                // the flag set after the item title.
                AppendPageBreakIfNeeded();
                if (page == 0)
                {
                    _doc.Append(new PdfParagraph("Thumbnails", FontName, 11, FontStyle.Bold, HeaderColor));
                }

                for (var rowOnPage = 0; rowOnPage < rowsPerPage; rowOnPage++)
                {
                    for (var col = 0; col < columns; col++)
                    {
                        // Each image stream is disposed after it is appended; the image sits at x
                        // = col * (width + 3) and y = row * (height + 5).
                        using (var imageStream = _model.ThumbnailImage(thumbnailPixelWidth, thumbnailPixelHeight, item.Name, itemSettings.Groups.IndexOf(groupsWithSelectedThumbnail[sensorgramGroupIndex])))
                        {
                            _doc.Append(new PdfImage(imageStream, col * (thumbnailWidth + thumbnailSpaceBetween), rowOnPage * (rowHeight + thumbnailPadding), thumbnailWidth, rowHeight));
                            // Stops as soon as the last selected thumbnail is placed, so the final
                            // row may be partly filled.
                            if (++sensorgramGroupIndex >= totalThumbnailCount)
                                return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the item's charts: selected group charts first, then the selected KD and
        /// on/off-rate curve charts. Page breaks are controlled by a first-on-page flag and a
        /// per-page chart count.
        /// </summary>
        private void AppendCharts(ReportEvaluationItemBase item, ReportToolSettingItem itemSettings)
        {
            var groupsWithSelectedChart = itemSettings.Groups.Where(s => s.ChartSettings.Selected).ToList();
            var onOffChartSelected = itemSettings.OnOffRateChart != null && itemSettings.OnOffRateChart.Selected;
            var kdChartSelected = itemSettings.KdChart != null && itemSettings.KdChart.Selected;

            // Returns with no heading when no group chart, on/off chart or KD chart is selected.
            if (!groupsWithSelectedChart.Any() && !onOffChartSelected && !kdChartSelected)
                return;
            var isConcentration = item is ReportEvaluationItemConcentration;

            var isFirstChart = true;
            var firstChartOnPage = true;
            // Counts charts per page before a break: 3 for concentration items (which draw smaller
            // charts), 2 otherwise.
            var chartsPerRow = isConcentration ? 3 : 2;
            var chartCountOnCurrentRow = 0;

            // Groups whose Charts list is empty are skipped entirely, so they get neither a
            // caption nor a comment.
            foreach (var groupSettings in groupsWithSelectedChart.Where(g => g.Group.Charts.Count > 0))
            {
                // Concentration items break before every group; others break only before the first
                // chart or once the per-page count is reached.
                if (isConcentration || firstChartOnPage || chartCountOnCurrentRow >= chartsPerRow)
                {
                    AppendPageBreakIfNeeded();
                    firstChartOnPage = false;
                    chartCountOnCurrentRow = 0;
                }
                if (isFirstChart)
                {
                    _doc.Append(new PdfParagraph("Charts", FontName, 11, FontStyle.Bold, HeaderColor));
                    isFirstChart = false;
                }

                if (isConcentration && !string.IsNullOrEmpty(groupSettings.Group.MultiThumbnailCaption))
                {
                    _doc.Append(new PdfParagraph(groupSettings.Group.MultiThumbnailCaption, FontName, 10, FontStyle.Regular, HeaderColor));
                }

                // Charts marked as thumbnail-only are left out, and the index passed to ChartImage
                // and LegendImage is the position in this filtered list.
                var groupCharts = groupSettings.Group.Charts.Where(c => !c.UseAsThumbnailOnly).ToList();

                foreach (var chart in groupCharts)
                {
                    if (firstChartOnPage || chartCountOnCurrentRow >= chartsPerRow)
                    {
                        AppendPageBreakIfNeeded();
                        firstChartOnPage = false;
                        chartCountOnCurrentRow = 0;
                    }
                    if (chartCountOnCurrentRow > 0)
                    {
                        _doc.Append(new PdfEmptyLine());
                    }
                    // A separate legend image is drawn only when the legend is not placed at the
                    // bottom and has at least one entry.
                    var hasLegend = chart.LegendBoxPlacement != ReportLegendBoxPlacement.Bottom && chart.LegendBox.Legends.Count() > 0;
                    // Concentration charts are 2/3 of 182 (about 121.3) wide and 65 tall; others
                    // are 182 by 100.
                    float chartImageWidth = isConcentration ? RenderWidth * 2 / 3 : RenderWidth;
                    int chartImageHeight = isConcentration ? 65 : 100;
                    _doc.AppendCentered(new PdfParagraph(chart.ChartCaption, FontName, 10, FontStyle.Regular, HeaderColor));
                    if (chart.CustomChartCaptionVisible)
                    {
                        _doc.AppendCentered(new PdfParagraph(chart.CustomChartCaption, FontName, 10, FontStyle.Regular, HeaderColor));
                    }
                    // Rendered at 4.5 pixels per unit: 182 gives 819 by 450 pixels, and 121.3 by
                    // 65 gives 546 by 292 after integer truncation.
                    using (Stream chartImageStream = _model.ChartImage((int)(chartImageWidth * 3 * 15 / 10), (chartImageHeight * 3 * 15 / 10), item.Name, itemSettings.Groups.IndexOf(groupSettings), groupCharts.IndexOf(chart), false, false))
                    {
                        _doc.Append(new PdfInlineImage(chartImageStream, chartImageWidth, chartImageHeight));
                    }

                    if (hasLegend)
                    {
                        // Legend is asked for at 819 pixels wide with -1 for height.
                        using (Stream legendImageStream = _model.LegendImage((int)(RenderWidth * 3 * 15 / 10), -1, item.Name, itemSettings.Groups.IndexOf(groupSettings), groupCharts.IndexOf(chart), false, false))
                        {
                            // The image is decoded only to read its size; the stream is rewound
                            // afterwards so the PDF image can read it from the start.
                            Image img = Image.FromStream(legendImageStream);
                            // Scales the legend to the full 182 width, keeping its aspect: a 819
                            // by 150 pixel legend becomes 182 / 819 * 150 = 33.3 high.
                            var height = RenderWidth / img.Width * img.Height;
                            legendImageStream.Position = 0;
                            _doc.Append(new PdfInlineImage(legendImageStream, RenderWidth, height));

                            // Legends taller than 30 make the next chart start on a new page.
                            if (height > 30)
                            {
                                firstChartOnPage = true;
                            }
                        }
                    }

                    chartCountOnCurrentRow++;
                }
                // The group's comment goes after all its charts, one shaded full-width table per
                // '\n'-separated line.
                if (!string.IsNullOrEmpty(groupSettings.ChartSettings.Comment))
                {
                    string[] paragraphs = groupSettings.ChartSettings.Comment.Split('\n');
                    foreach (string paragraph in paragraphs)
                    {

                        _doc.Append(new PdfTable(new List<PdfTableColumn> { new PdfTableColumn(RenderWidth) }, 1,
                            (r, c) => new PdfTableCell(paragraph, FontName, 9, FontStyle.Regular, TextColor, TableBg1Color)), -1);
                    }
                }
            }

            /*KD/ON charts */
            var itemKineticsAffinity = item as ReportEvaluationItemKineticsAffinity;
            // KD curve charts are drawn only for kinetics/affinity items that have a KD curve
            // group and a selected KD chart; the last two ChartImage and LegendImage flags pick
            // this group.
            if (itemSettings.HaveKdChart && itemKineticsAffinity?.KdCurveGroup != null && itemSettings.KdChart.Selected)
            {
                ReportCurveGroup group = itemKineticsAffinity.KdCurveGroup;
                SelectableChartModel selectedChart = itemSettings.KdChart;

                foreach (ReportChart chart in group.Charts)
                {
                    if (firstChartOnPage || chartCountOnCurrentRow >= chartsPerRow)
                    {
                        AppendPageBreakIfNeeded();
                        firstChartOnPage = false;
                        chartCountOnCurrentRow = 0;
                    }
                    // The flag is true after this toggle in every case (set false by the break and
                    // then flipped, or false and flipped), so each later chart in this loop starts
                    // with AppendPageBreakIfNeeded. The per-page count is not incremented in this
                    // loop.
                    firstChartOnPage = !firstChartOnPage;

                    if (isFirstChart)
                    {
                        _doc.Append(new PdfParagraph("Charts", FontName, 11, FontStyle.Bold, HeaderColor));
                        isFirstChart = false;
                    }

                    // Here the legend is drawn whenever it is not placed at the bottom, with no
                    // check on how many entries it has.
                    var hasLegend = chart.LegendBoxPlacement != ReportLegendBoxPlacement.Bottom;
                    float chartImageWidth = RenderWidth;
                    int chartImageHeight = 100;
                    _doc.AppendCentered(new PdfParagraph(chart.ChartCaption, FontName, 10, FontStyle.Regular, HeaderColor));

                    if (chart.CustomChartCaptionVisible)
                    {
                        _doc.AppendCentered(new PdfParagraph(chart.CustomChartCaption, FontName, 10, FontStyle.Regular, HeaderColor));
                    }

                    if (!string.IsNullOrEmpty(group.MultiThumbnailCaption))
                    {
                        _doc.AppendCentered(new PdfParagraph(group.MultiThumbnailCaption, FontName, 10, FontStyle.Regular, HeaderColor));
                    }

                    // Group index 0 and the chart's position in the curve group identify the
                    // image; flags (false, true) select the KD chart.
                    using (Stream chartImageStream = _model.ChartImage((int)(chartImageWidth * 3 * 15 / 10), (chartImageHeight * 3 * 15 / 10), item.Name, 0, group.Charts.IndexOf(chart), false, true))
                    {
                        _doc.Append(new PdfInlineImage(chartImageStream, chartImageWidth, chartImageHeight));
                    }

                    if (hasLegend)
                    {
                        using (Stream legendImageStream = _model.LegendImage((int)(RenderWidth * 3 * 15 / 10), -1, item.Name, 0, group.Charts.IndexOf(chart), false, true))
                        {
                            Image img = Image.FromStream(legendImageStream);
                            var height = RenderWidth / img.Width * img.Height;
                            legendImageStream.Position = 0;
                            _doc.Append(new PdfInlineImage(legendImageStream, RenderWidth, height));

                            if (height > 30)
                            {
                                firstChartOnPage = true;
                            }
                        }
                    }

                    // The KD chart's comment is written after each chart of the group, inside the
                    // loop.
                    if (!string.IsNullOrEmpty(selectedChart.Comment))
                    {
                        string[] paragraphs = selectedChart.Comment.Split('\n');
                        foreach (string paragraph in paragraphs)
                        {
                            _doc.Append(new PdfTable(new List<PdfTableColumn> { new PdfTableColumn(RenderWidth) }, 1,
                                (r, c) => new PdfTableCell(paragraph, FontName, 9, FontStyle.Regular, TextColor, TableBg1Color)), -1);
                        }
                    }
                }
            }
            // Same layout as the KD block, for the on/off-rate curve group; flags (true, false)
            // select it.
            if (itemSettings.HaveOnOffRateChart && itemKineticsAffinity?.OnOffRateCurveGroup != null && itemSettings.OnOffRateChart.Selected)
            {
                ReportCurveGroup group = itemKineticsAffinity.OnOffRateCurveGroup;
                SelectableChartModel selectedChart = itemSettings.OnOffRateChart;

                foreach (ReportChart chart in group.Charts)
                {
                    if (firstChartOnPage || chartCountOnCurrentRow >= chartsPerRow)
                    {
                        AppendPageBreakIfNeeded();
                        firstChartOnPage = false;
                        chartCountOnCurrentRow = 0;
                    }
                    // As in the KD loop, this leaves the flag true, so the next chart asks for a
                    // page break.
                    firstChartOnPage = !firstChartOnPage;

                    if (isFirstChart)
                    {
                        _doc.Append(new PdfParagraph("Charts", FontName, 11, FontStyle.Bold, HeaderColor));
                        isFirstChart = false;
                    }


                    var hasLegend = chart.LegendBoxPlacement != ReportLegendBoxPlacement.Bottom;
                    float chartImageWidth = RenderWidth;
                    int chartImageHeight = 100;
                    _doc.AppendCentered(new PdfParagraph(chart.ChartCaption, FontName, 10, FontStyle.Regular, HeaderColor));

                    if (chart.CustomChartCaptionVisible)
                    {
                        _doc.AppendCentered(new PdfParagraph(chart.CustomChartCaption, FontName, 10, FontStyle.Regular, HeaderColor));
                    }

                    if (!string.IsNullOrEmpty(group.MultiThumbnailCaption))
                    {
                        _doc.AppendCentered(new PdfParagraph(group.MultiThumbnailCaption, FontName, 10, FontStyle.Regular, HeaderColor));
                    }

                    using (Stream chartImageStream = _model.ChartImage((int)(chartImageWidth * 3 * 15 / 10), (chartImageHeight * 3 * 15 / 10), item.Name, 0, group.Charts.IndexOf(chart), true, false))
                    {
                        _doc.Append(new PdfInlineImage(chartImageStream, chartImageWidth, chartImageHeight));
                    }

                    if (hasLegend)
                    {
                        using (Stream legendImageStream = _model.LegendImage((int)(RenderWidth * 3 * 15 / 10), -1, item.Name, 0, group.Charts.IndexOf(chart), true, false))
                        {
                            Image img = Image.FromStream(legendImageStream);
                            var height = RenderWidth / img.Width * img.Height;
                            legendImageStream.Position = 0;
                            _doc.Append(new PdfInlineImage(legendImageStream, RenderWidth, height));

                            if (height > 30)
                            {
                                firstChartOnPage = true;
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(selectedChart.Comment))
                    {
                        string[] paragraphs = selectedChart.Comment.Split('\n');
                        foreach (string paragraph in paragraphs)
                        {
                            _doc.Append(new PdfTable(new List<PdfTableColumn> { new PdfTableColumn(RenderWidth) }, 1,
                                (r, c) => new PdfTableCell(paragraph, FontName, 9, FontStyle.Regular, TextColor, TableBg1Color)), -1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes heat maps, then bin charts, for each curve group of the item, each group after
        /// its own page break.
        /// </summary>
        private void AppendImages(ReportEvaluationItemBase item, ReportToolSettingItem itemSettings)
        {
            // Heat maps are 110 square; with nothing beside them they are centred at x = (182 -
            // 110) / 2 = 36.
            const int heatMapSize = 110;

            /* Heat maps */
            foreach (var group in item.CurveGroups)
            {
                // Both checks are per item, not per group: if any group has heat maps selected,
                // every group that has a heat-map image is drawn.
                if (!itemSettings.HaveHeatMaps) continue;
                if (!itemSettings.Groups.Any(g => g.HeatMapSettings.Selected)) continue;
                var heatMap = (group.Images.FirstOrDefault(i => i is ReportImageItemHeatMap) as ReportImageItemHeatMap)?.HeatMap;
                if (heatMap == null) continue;
                var antibodyNameMapImage = (group.Images.FirstOrDefault(i => i is ReportImageItemAntibodyNameMap) as ReportImageItemAntibodyNameMap)?.AntibodyNameMapImage;
                var multichartImageSelected = antibodyNameMapImage != null;
                AppendPageBreakIfNeeded();
                // The section heading is written only while handling the item's first curve group,
                // so it is absent if that group has no heat map.
                if (item.CurveGroups.IndexOf(group) == 0)
                {
                    _doc.Append(new PdfParagraph("Heat maps", FontName, 11, FontStyle.Bold, HeaderColor));
                }
                _doc.AppendCentered(new PdfParagraph(@group.GroupKey, FontName, 10, FontStyle.Regular, TextColor));
                var imageOffset = multichartImageSelected ? 0 : (RenderWidth - heatMapSize) / 2;
                // Image data is Base64 text and is decoded into a memory stream that is disposed
                // after appending.
                using (MemoryStream c2High = new MemoryStream(Convert.FromBase64String(heatMap.Data)))
                {
                    _doc.Append(new PdfImage(c2High, imageOffset, 14, heatMapSize, heatMapSize));
                    // The next image starts 3 units to the right of the heat map, at x = 113.
                    imageOffset += heatMapSize + 3;
                }
                if (multichartImageSelected)
                {
                    using (MemoryStream multichartImageStream = new MemoryStream(Convert.FromBase64String(antibodyNameMapImage.Data)))
                    {
                        Image img = Image.FromStream(multichartImageStream);
                        // The side image is drawn at a quarter of its pixel width, capped at the
                        // 182 - 110 - 3 = 69 left beside the heat map; height keeps the aspect
                        // ratio.
                        var multichartImageWidth = Math.Min(img.Width / 4f, RenderWidth - heatMapSize - 3);
                        var multichartImageHeight = img.Height * multichartImageWidth / img.Width;
                        multichartImageStream.Position = 0;
                        _doc.Append(new PdfImage(multichartImageStream, imageOffset, 14, multichartImageWidth, multichartImageHeight));
                    }
                }
            }

            /* Bin charts */
            foreach (var group in item.CurveGroups)
            {
                // Bin charts use the same per-item selection checks, first-group heading rule and
                // layout as heat maps.
                if (!itemSettings.HaveBinCharts) continue;
                if (!itemSettings.Groups.Any(g => g.BinChartSettings.Selected)) continue;
                var binChart = group.Images.FirstOrDefault(i => i is ReportImageItemBinChart) as ReportImageItemBinChart;
                if (binChart == null) continue;
                var multiColourLegend = (group.Images.FirstOrDefault(i => i is ReportImageItemAntibodyNameMap) as ReportImageItemAntibodyNameMap)?.AntibodyNameMapImage;

                var multiColourLegendSelected = multiColourLegend != null;
                const int binChartSize = 110;
                AppendPageBreakIfNeeded();
                if (item.CurveGroups.IndexOf(group) == 0)
                {
                    _doc.Append(new PdfParagraph("Bin charts", FontName, 11, FontStyle.Bold, HeaderColor));
                }
                bool binChartLegendSelected = binChart.BinChartLegend != null;
                // Centred only when neither side image is present; with either one the chart sits
                // at x = 0 so the images fit beside it.
                var imageOffset = multiColourLegendSelected || binChartLegendSelected ? 0 : (RenderWidth - binChartSize) / 2;
                _doc.AppendCentered(new PdfParagraph(group.GroupKey, FontName, 10, FontStyle.Regular, TextColor));
                using (MemoryStream binChartStream = new MemoryStream(Convert.FromBase64String(binChart.BinChart.Data)))
                {
                    _doc.Append(new PdfImage(binChartStream, imageOffset, 14, binChartSize, binChartSize));
                    imageOffset += binChartSize + 3;
                }
                if (multiColourLegendSelected)
                {
                    using (MemoryStream multiColourLegendStream = new MemoryStream(Convert.FromBase64String(multiColourLegend.Data)))
                    {
                        Image img = Image.FromStream(multiColourLegendStream);
                        var legendWidth = Math.Min(img.Width / 4f, RenderWidth - binChartSize - 3);
                        var legendHeight = img.Height * legendWidth / img.Width;
                        multiColourLegendStream.Position = 0;
                        _doc.Append(new PdfImage(multiColourLegendStream, imageOffset, 14, legendWidth, legendHeight));
                        // Moves the offset past the first legend so a bin-chart legend, when also
                        // present, is placed to its right.
                        imageOffset += legendWidth + 3;
                    }
                }

                if (binChartLegendSelected)
                {
                    using (MemoryStream binChartLegendStream = new MemoryStream(Convert.FromBase64String(binChart.BinChartLegend.Data)))
                    {
                        Image img = Image.FromStream(binChartLegendStream);
                        // This legend is also capped at 69 wide, measured from the bin chart and
                        // not from whatever is already to its left.
                        var legendWidth = Math.Min(img.Width / 4f, RenderWidth - binChartSize - 3);
                        var legendHeight = img.Height * legendWidth / img.Width;
                        binChartLegendStream.Position = 0;
                        _doc.Append(new PdfImage(binChartLegendStream, imageOffset, 14, legendWidth, legendHeight));
                    }
                }
            }
        }
        /// <summary>
        /// Writes each table with at least one selected row, split into pieces of at most 30 rows
        /// and 6 columns. For each 30-row piece it writes every column piece.
        /// </summary>
        private void AppendTables(ReportEvaluationItemBase item, ReportToolSettingItem itemSettings)
        {
            foreach (ReportToolTable table in itemSettings.Tables.Where(t => t.AnyRowSelected()))
            {
                // Settings tables match item.Tables by position in itemSettings.Tables.
                ReportTable dataTable = item.Tables[itemSettings.Tables.IndexOf(table)];
                // Row and column selections are checked by position in the full grid, so
                // selectedRows and selectedColumns keep the grid's order.
                List<ReportTableRow> selectedRows = dataTable.Grid.Rows.Where((r, i) => table.IsRowSelected(i)).ToList();
                List<ReportTableColumn> selectedColumns = dataTable.Grid.Columns.Where((c, i) => table.IsColumnSelected(i)).ToList();

                int selectedRowRount = selectedRows.Count;
                IEnumerable<List<ReportTableRow>> rowChunks = Split(selectedRows, 30);

                List<List<ReportTableColumn>> colChunks = Split(selectedColumns, 6).ToList();
                // Small tables keep all pieces together after one break and title. For example, 8
                // rows by 14 columns gives 3 column pieces and 3 * 8 = 24, which fits; 10 rows
                // gives 30 > 24, so every piece gets its own break and a "(continued)" title.
                var selectedColumnsFitOnOneRow = colChunks.Count * selectedRowRount <= 24;

                var first = true;

                var rowChunkIndex = 0;
                foreach (List<ReportTableRow> rows in rowChunks)
                {
                    foreach (List<ReportTableColumn> cols in colChunks)
                    {
                        if (selectedColumnsFitOnOneRow)
                        {
                            if (first)
                            {
                                AppendPageBreakIfNeeded();
                                _doc.Append(new PdfParagraph(table.Name, FontName, 11, FontStyle.Bold, HeaderColor));
                            }
                        }
                        else
                        {
                            AppendPageBreakIfNeeded();
                            _doc.Append(new PdfParagraph(table.Name + (first ? "" : " (continued)"), FontName, 11, FontStyle.Bold, HeaderColor));
                        }

                        List<PdfTableColumn> colWidths = CreateColumnWidths(cols);

                        // A per-iteration copy keeps this piece's row offset (0, 30, 60, ...)
                        // inside the local function even if the table is rendered after
                        // rowChunkIndex moves on.
                        var cache = rowChunkIndex;
                        PdfTableCell Row(int r, int c) => RowData(r, c, rows, cols, cache*30, dataTable);
                        // One extra row for the header built by RowData.
                        _doc.Append(new PdfTable(colWidths, rows.Count + 1, Row));
                        first = false;
                    }
                    rowChunkIndex++;
                }
            }
        }

        /// <summary>
        /// Builds a row-number column 10 wide, followed by one column per header: fixed width from
        /// FixedColumnWidths when the header matches, otherwise an equal share of what remains.
        /// </summary>
        private static List<PdfTableColumn> CreateColumnWidths(IList<ReportTableColumn> cols)
        {
            var numberColumn = new PdfTableColumn(ImmobilizationTableRowHeight);
            IEnumerable<float> widths = cols.Select(c => c.Header)
                                            .Select(h =>
                                            {
                                                float w;
                                                // NaN marks a header with no fixed width.
                                                return FixedColumnWidths.TryGetValue(h, out w) ? w : float.NaN;
                                            });

            if (widths.Any(float.IsNaN))
            {
                var fixedWidth = widths.Where(w => !float.IsNaN(w)).Sum();
                // Example: headers "Run", "Cycle" and two unlisted ones give 10 + 12 = 22 fixed,
                // 182 - 10 - 22 = 150 left, so 75 each. When every header is fixed, nothing is
                // scaled and the total can differ from 182.
                var remainingWidth = RenderWidth - numberColumn.Width - fixedWidth;
                var uWidth = remainingWidth / widths.Count(float.IsNaN);
                // ToList stops the lazy widths query from being re-run when it is enumerated again
                // below.
                widths = widths.Select(w => float.IsNaN(w) ? uWidth : w).ToList();
            }
            var colWidths = new List<PdfTableColumn> { numberColumn };
            colWidths.AddRange(widths.Select(w => new PdfTableColumn(w)));
            return colWidths;
        }

        /// <summary>
        /// Cell callback for a piece of a data table: column 0 holds the running row number, row 0
        /// holds headers, and other cells hold formatted values.
        /// </summary>
        private static PdfTableCell RowData(int row, int col, List<ReportTableRow> rows, List<ReportTableColumn> cols, int rowOffset, ReportTable dataTable)
        {
            if (col == 0 && row == 0)
            {
                return new PdfTableCell("#", FontName, 9, FontStyle.Regular, Color.White, TableHeaderColor);
            }
            Color rowBackground = row % 2 == 0 ? TableBg1Color : Color.White;

            // Only kinetics/affinity tables carry acceptance states; all other rows are treated as
            // Undecided.
            var acceptanceStates = (dataTable as ReportTableKineticsAffinity)?.AcceptanceStates;

            AcceptanceState acceptanceState = acceptanceStates != null && row != 0 ?
                                                    acceptanceStates[dataTable.Grid.Rows.IndexOf(rows[row - 1])] :
                                                    AcceptanceState.Undecided;

            FontStyle fontStyle = AcceptanceStateFontStyle(acceptanceState);
            Color textColor = AcceptanceStateColor(acceptanceState);

            if (col == 0)
            {
                // Numbering continues across pieces: row 1 of the second 30-row piece (offset 30)
                // shows 31.
                return new PdfTableCell((row + rowOffset).ToString(CultureInfo.CurrentCulture), FontName, 9, fontStyle, textColor, rowBackground);
            }
            var theCol = cols[col - 1];
            // Row cells are stored for every grid column, so the value is read at the column's
            // original grid index.
            var originalColIndex = dataTable.Grid.Columns.IndexOf(theCol);
            if (row == 0)
            {
                // Header text joins the column's top header and header with one space.
                return new PdfTableCell((theCol.TopHeader + " " + theCol.Header), FontName, 9, FontStyle.Regular, Color.White, TableHeaderColor);
            }
            return new PdfTableCell(TableCellFormatter.Format(rows[row - 1].RowCells[originalColIndex], theCol), FontName, 9, fontStyle, textColor, rowBackground);
        }

        /// <summary>
        /// Accepted rows are green, rejected rows red, and anything else black.
        /// </summary>
        private static Color AcceptanceStateColor(AcceptanceState acceptanceState)
        {
            switch (acceptanceState)
            {
                case AcceptanceState.Accepted:
                    return Color.Green;
                case AcceptanceState.Rejected:
                    return Color.Red;
            }
            return Color.Black;
        }

        /// <summary>
        /// Accepted rows are bold, rejected rows struck out, and anything else regular; used
        /// together with AcceptanceStateColor.
        /// </summary>
        private static FontStyle AcceptanceStateFontStyle(AcceptanceState acceptanceState)
        {
            switch (acceptanceState)
            {
                case AcceptanceState.Accepted:
                    return FontStyle.Bold;
                case AcceptanceState.Rejected:
                    return FontStyle.Strikeout;
            }
            return FontStyle.Regular;
        }

        /// <summary>
        /// Yields consecutive pieces of chunkSize items, with a shorter last piece: 65 items in 30s
        /// give 30, 30 and 5. An empty list yields nothing.
        /// </summary>
        private static IEnumerable<List<T>> Split<T>(List<T> items, int chunkSize)
        {
            for (var i = 0; i < items.Count; i += chunkSize)
            {
                yield return items.GetRange(i, Math.Min(chunkSize, items.Count - i));
            }
        }

        /// <summary>
        /// Every break in the layout goes through here, so one suppression set through
        /// _ignoreNextPageBreak is used up by the first caller.
        /// </summary>
        private void AppendPageBreakIfNeeded()
        {
            if (!_ignoreNextPageBreak)
            {
                _doc.AppendPageBreak();
            }
            else
            {
                _ignoreNextPageBreak = false;
            }
        }
    }
}
