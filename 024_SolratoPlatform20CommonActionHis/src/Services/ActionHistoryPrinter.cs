/*
 * Builds the printable WPF table of action-history rows and appends it to a FlowDocument.
 * AddHistoryTables writes a title row, then a block that lists each applied filter from the view
 * model, then a bold header row, then one eight-cell row per entry in the supplied list. While the
 * rows are built, MeasureCell reads the text width of some cells so the User, Name and Chip id
 * columns can widen to fit, up to a cap. The method returns a HeaderInfo whose titles and widths
 * are copied from the finished table, so a paginator can redraw the same header on later pages.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Solrato.Platform20.Common.ActionHistory.ViewModels;
using Solrato.Platform20.Common.Print;

namespace Solrato.Platform20.Common.ActionHistory.Services
{
    public class ActionHistoryPrinter
    {
        private readonly ActionHistoryViewModel _actionHistoryViewModel;
        /// <summary>
        /// These rows are the only entries printed. The view model is read only for its filter
        /// states.
        /// </summary>
        private readonly List<ActionHistoryRowViewModel> _rows;

        public ActionHistoryPrinter(ActionHistoryViewModel actionHistoryViewModel,
            List<ActionHistoryRowViewModel> rows)
        {
            _actionHistoryViewModel = actionHistoryViewModel;
            _rows = rows;
        }

        /// <summary>
        /// Adds a row whose single cell spans all eight columns. AddHistoryTables uses it for the
        /// title line.
        /// </summary>
        private void AddTableRow(TableRowGroup tableRowGroup, string content, double padding)
        {
            var paragraph = PrintFactory.GetNewParagraph(true, true, padding);
            paragraph.Inlines.Add(content);

            var headerRow = new TableRow();
            var mainHeaterRowCell = new TableCell(paragraph)
            {
                Padding = new Thickness(0, 0, 0, 0),
                ColumnSpan = 8
            };
            headerRow.Cells.Add(mainHeaterRowCell);
            tableRowGroup.Rows.Add(headerRow);
        }

        /// <summary>
        /// Works like AddTableRow, but builds its own paragraph with a 16-unit left indent, 5 units
        /// below and the given font size. It is used at size 14 for the filter heading and size 12
        /// for each filter line.
        /// </summary>
        public void AddFilterRow(TableRowGroup tableRowGroup, string content, int fontSize)
        {
            var paragraph = new Paragraph();
            paragraph.Margin = new Thickness(0, 0, 0, 0);
            paragraph.Padding = new Thickness(16, 0, 0, 5);
            paragraph.FontFamily = PrintFactory.FontFamily;
            paragraph.FontSize = fontSize;
            paragraph.KeepTogether = true;
            paragraph.KeepWithNext = false;
            paragraph.Inlines.Add(content);

            var headerRow = new TableRow();
            var mainHeaterRowCell = new TableCell(paragraph)
            {
                Padding = new Thickness(0, 0, 0, 0),
                ColumnSpan = 8
            };
            headerRow.Cells.Add(mainHeaterRowCell);
            tableRowGroup.Rows.Add(headerRow);
        }


        /// <summary>
        /// Returns header info whose column widths are read back from the table's own columns, so a
        /// header redrawn on later pages lines up with the table.
        /// </summary>
        public HeaderInfo AddHistoryTables(FlowDocument doc)
        {
            var customTitle = PrintFactory.NewSection;
            var section = PrintFactory.NewSection;
            var formGrid = PrintFactory.NewEmptyTable;
            var formGridRowGroup = new TableRowGroup();
            // This one padding value is used for every cell and is also stored as
            // HeaderInfo.CellPadding. The repeated header therefore indents its titles the same
            // way.
            double padding = 5;

            AddTableRow(formGridRowGroup, "Action history", 0);

            // The "Applied filters" heading appears only if at least one of the seven filters is
            // active. Each active filter then gets one line with its description, in a fixed
            // order.
            if (_actionHistoryViewModel.DateFilterData.IsFilterApplied ||
                     _actionHistoryViewModel.UserFilterData.IsFilterApplied ||
                     _actionHistoryViewModel.ActionFilterData.IsFilterApplied ||
                     _actionHistoryViewModel.TypeFilterData.IsFilterApplied ||
                     _actionHistoryViewModel.NameFilterData.IsFilterApplied ||
                     _actionHistoryViewModel.InstrumentFilterData.IsFilterApplied ||
                     _actionHistoryViewModel.ChipFilterData.IsFilterApplied)
                {
                    AddFilterRow(formGridRowGroup, "Applied filters", 14);
                    if (_actionHistoryViewModel.DateFilterData.IsFilterApplied)
                    {
                        AddFilterRow(formGridRowGroup, "Date: " + _actionHistoryViewModel.DateFilterData.GetFilterDescription(), 12);
                    }

                    if (_actionHistoryViewModel.UserFilterData.IsFilterApplied)
                    {
                        AddFilterRow(formGridRowGroup, "User: " + _actionHistoryViewModel.UserFilterData.GetFilterDescription(), 12);
                    }

                    if (_actionHistoryViewModel.ActionFilterData.IsFilterApplied)
                    {
                        AddFilterRow(formGridRowGroup, "Performed action: " + _actionHistoryViewModel.ActionFilterData.GetFilterDescription(), 12);
                    }

                    if (_actionHistoryViewModel.TypeFilterData.IsFilterApplied)
                    {
                        AddFilterRow(formGridRowGroup, "Type: " + _actionHistoryViewModel.TypeFilterData.GetFilterDescription(), 12);
                    }

                    if (_actionHistoryViewModel.NameFilterData.IsFilterApplied)
                    {
                        AddFilterRow(formGridRowGroup, "Name: " + _actionHistoryViewModel.NameFilterData.GetFilterDescription(), 12);
                    }

                    if (_actionHistoryViewModel.InstrumentFilterData.IsFilterApplied)
                    {
                        AddFilterRow(formGridRowGroup, "Instrument: " + _actionHistoryViewModel.InstrumentFilterData.GetFilterDescription(), 12);
                    }

                    if (_actionHistoryViewModel.ChipFilterData.IsFilterApplied)
                    {
                        AddFilterRow(formGridRowGroup, "Chip: " + _actionHistoryViewModel.ChipFilterData.GetFilterDescription(), 12);
                    }
                }



            // The header row uses the grid border brush as its background. The same brush is
            // passed to HeaderInfo so the redrawn header matches.
            var row = new TableRow { Background = PrintFactory.GridBorderBrush };

            row.Cells.Add(PrintFactory.GetNewCell("Date", 10, FontWeights.Bold, padding: padding));
            row.Cells.Add(PrintFactory.GetNewCell("User", 10, FontWeights.Bold, padding: padding));
            row.Cells.Add(PrintFactory.GetNewCell("Performed action", 10, FontWeights.Bold, padding: padding));
            row.Cells.Add(PrintFactory.GetNewCell("Type", 10, FontWeights.Bold, padding: padding));
            row.Cells.Add(PrintFactory.GetNewCell("Name", 10, FontWeights.Bold, padding: padding));
            row.Cells.Add(PrintFactory.GetNewCell("Instrument id", 10, FontWeights.Bold, padding: padding));
            row.Cells.Add(PrintFactory.GetNewCell("Chip id", 10, FontWeights.Bold, padding: padding));
            row.Cells.Add(PrintFactory.GetNewCell("Details", 10, FontWeights.Bold, padding: padding));

            formGridRowGroup.Rows.Add(row);
            // The three measured columns start at 30 and grow to their widest measured text. The
            // final width adds 15 or padding2 and never exceeds maxColumnWidth.
            double maxColumnWidth = 220;
            double padding2 = 20;
            double name = 30;
            double actionName = 30;
            double chipName = 30;
            double details = 30;
            foreach (var actionHistoryRow in _rows)
            {
                // Cells are added in the same order as the eight header cells, so the table's
                // columns line up.
                var actionHistoryrow = new TableRow();
                

                actionHistoryrow.Cells.Add(PrintFactory.GetNewCell(
                    actionHistoryRow.Time.ToString(),10, FontWeights.Normal,padding: padding));
                // The User cell puts the identity name and id on two lines. Its measured width
                // drives the second column.
                var tableCellName = PrintFactory.GetNewCell(
                    actionHistoryRow.IdentityName + "\r\n" + actionHistoryRow.IdentityId, 10,
                    FontWeights.Normal, padding: padding);

                var sizeName = MeasureCell(tableCellName);

                if (sizeName.Width > name)
                {
                    name = sizeName.Width;
                }
                actionHistoryrow.Cells.Add(tableCellName);
                actionHistoryrow.Cells.Add(PrintFactory.GetNewCell(
                    actionHistoryRow.EventTypeText,10, FontWeights.Normal, padding: padding));
                actionHistoryrow.Cells.Add(PrintFactory.GetNewCell(
                    actionHistoryRow.ActionHistoryListItemType,10, FontWeights.Normal,
                   padding: padding));
                var tableCellAction = PrintFactory.GetNewCell(
                    actionHistoryRow.Name,10, FontWeights.Normal, padding: padding);
                var sizeAction = MeasureCell(tableCellAction);
                if (sizeAction.Width > actionName)
                {
                    actionName = sizeAction.Width;
                }
                actionHistoryrow.Cells.Add(tableCellAction);
                // The instrument cell is not measured. Its column stays at a fixed 80.
                actionHistoryrow.Cells.Add(PrintFactory.GetNewCell(
                    actionHistoryRow.InstrumentName + "\r\n" + actionHistoryRow.InstrumentTypeAsString,
                    10, FontWeights.Normal, padding: padding));
                var tableCellChipName = PrintFactory.GetNewCell(
                    actionHistoryRow.ChipName,10, FontWeights.Normal,  padding: padding);
                var sizeChipName = MeasureCell(tableCellChipName);
                if (sizeChipName.Width > chipName)
                {
                    chipName = sizeChipName.Width;
                }
                actionHistoryrow.Cells.Add(tableCellChipName);
                var tableCellDetails = PrintFactory.GetNewCell(
                    actionHistoryRow.GetDetailsString(), 10, FontWeights.Normal, padding: padding);
                var sizeDetails = MeasureCell(tableCellChipName);
                if (sizeDetails.Width > details)
                {
                    details = sizeDetails.Width;
                }
                actionHistoryrow.Cells.Add(tableCellDetails);
                formGridRowGroup.Rows.Add(actionHistoryrow);
            }

            formGrid.RowGroups.Add(formGridRowGroup);
            // Date, Performed action, Type and Instrument id have fixed widths of 70, 70, 75 and
            // 80. Worked example: a widest user text of 95 gives 110, while a widest name of 250
            // gives 270, which is capped to 220.
            formGrid.Columns.Add(new TableColumn { Width = new GridLength(70) });
            formGrid.Columns.Add(new TableColumn { Width = new GridLength(name +15 < maxColumnWidth ? name + 15 : maxColumnWidth) });
            formGrid.Columns.Add(new TableColumn { Width = new GridLength(70) });
            formGrid.Columns.Add(new TableColumn { Width = new GridLength(75) });
            formGrid.Columns.Add(new TableColumn { Width = new GridLength(actionName +padding2 < maxColumnWidth ? actionName + padding2 : maxColumnWidth) });
            formGrid.Columns.Add(new TableColumn { Width = new GridLength(80) });
            formGrid.Columns.Add(new TableColumn { Width = new GridLength(chipName + padding2 < maxColumnWidth ? chipName + padding2 : maxColumnWidth) });
            // The last column takes the remaining space. The paginator stretches the last header
            // cell to the content edge instead of using this column's Width value.
            formGrid.Columns.Add(new TableColumn { Width = GridLength.Auto });

            var headerInfo = new HeaderInfo
            {
                PagePadding = doc.PagePadding,
                CellPadding = new Thickness(padding),
                Background = PrintFactory.GridBorderBrush,
                BorderBrush = PrintFactory.GridBorderBrush

            };
            headerInfo.ColumnHeaders.Add(new ColumnHeaderInfo { Title = "Date", Width = formGrid.Columns[0].Width.Value });
            headerInfo.ColumnHeaders.Add(new ColumnHeaderInfo { Title = "User", Width = formGrid.Columns[1].Width.Value });
            // The header drawn on later pages breaks "Performed action" over two lines, because
            // its column is only 70 wide.
            headerInfo.ColumnHeaders.Add(new ColumnHeaderInfo { Title = "Performed\r\naction", Width = formGrid.Columns[2].Width.Value });
            headerInfo.ColumnHeaders.Add(new ColumnHeaderInfo { Title = "Type", Width = formGrid.Columns[3].Width.Value });
            headerInfo.ColumnHeaders.Add(new ColumnHeaderInfo { Title = "Name", Width = formGrid.Columns[4].Width.Value });
            headerInfo.ColumnHeaders.Add(new ColumnHeaderInfo { Title = "Instrument id", Width = formGrid.Columns[5].Width.Value });
            headerInfo.ColumnHeaders.Add(new ColumnHeaderInfo { Title = "Chip id", Width = formGrid.Columns[6].Width.Value });
            headerInfo.ColumnHeaders.Add(new ColumnHeaderInfo { Title = "Details", Width = formGrid.Columns[7].Width.Value });

            // The table sits in a Floater inside a paragraph, nested in two sections, before it is
            // appended to the document.
            var floaterParagraph = PrintFactory.GetNewParagraph();
            floaterParagraph.Inlines.Add(new Floater(formGrid));

            section.Blocks.Add(floaterParagraph);
            customTitle.Blocks.Add(section);
            doc.Blocks.Add(customTitle);
            

            return headerInfo;
        }

        /// <summary>
        /// Measures only the first inline of the cell's first paragraph, using the cell's font
        /// settings and the current culture at a pixels-per-dip of 1. If the cell has no paragraph
        /// or inline, it returns a zero size, which never widens a column.
        /// </summary>
        private Size MeasureCell(TableCell cell)
        {
            var run = (cell.Blocks.FirstBlock as Paragraph)?.Inlines.FirstInline;

            if (run != null)
            {
                var ft = new FormattedText(new TextRange(run.ContentStart, run.ContentEnd).Text,
                    System.Threading.Thread.CurrentThread.CurrentCulture,
                    FlowDirection.LeftToRight,
                    new Typeface(cell.FontFamily, cell.FontStyle, cell.FontWeight, cell.FontStretch),
                    cell.FontSize,
                    Brushes.Black,
                    new NumberSubstitution(),
                    1);
                return new Size(ft.Width, ft.Height);
            }

            return new Size(0, 0);
        }
    }
}
