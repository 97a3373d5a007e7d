/*
 * A template column whose cells show a per-cell view model taken from MappedValueHandler, keyed by
 * the column header and the row item. Display, editing, copy and paste all go through that view
 * model. Its own CellTemplate and CellEditingTemplate properties hide the inherited ones, so
 * GenerateElement only uses templates set through this type.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Solrato.Platform20.Common.Resources.Components.DynamicDataGrid
{
    public class DynamicDataGridTemplateColumn : DataGridTemplateColumn
    {
        public DataTemplate CellTemplate { get; set; }
        public DataTemplate CellEditingTemplate { get; set; }

        public DynamicDataGridMappedValueHandler MappedValueHandler { get; set; }
        public Style Style { get; set; }

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            // Rows detached from their data source get no content; this check runs before the null
            // check on cell.
            if (dataItem == BindingOperations.DisconnectedSource)
            {
                return null;
            }

            if (cell == null)
            {
                throw new ArgumentNullException("cell");
            }


            // MappedValueHandler must be set before cells are generated.
            var viewModel = MappedValueHandler.ReturnIfExistAddIfNot(cell.Column.Header, dataItem);

            var content = new ContentControl
            {
                ContentTemplate = cell.IsEditing ? CellEditingTemplate : CellTemplate
            };
            // The view model becomes the ContentControl's content, so the chosen template binds
            // against the cell view model, not the row item.
            content.SetBinding(ContentControl.ContentProperty, new Binding { Source = viewModel });

            if (Style != null)
            {
                // Assigns the column-wide CellStyle from inside cell generation, so it only takes
                // effect once a cell has been generated.
                CellStyle = Style;
            }

            return content;
        }

        /// <summary>
        /// Editing uses the same path; which template is chosen depends only on cell.IsEditing.
        /// </summary>
        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            return GenerateElement(cell, dataItem);
        }

        public override object OnCopyingCellClipboardContent(object item)
        {
            var viewModel = MappedValueHandler.ReturnIfExistAddIfNot(Header, item);
            return viewModel.CopyToClipboardValue;
        }

        public override void OnPastingCellClipboardContent(object item, object cellContent)
        {
            // Pasting into a read-only column is silently ignored. Otherwise the text is passed on
            // only if the cell view model accepts clipboard paste.
            if (IsReadOnly)
            {
                return;
            }

            if (cellContent == null)
            {
                throw new ArgumentNullException("cellContent");
            }

            var cellViewModel = MappedValueHandler.ReturnIfExistAddIfNot(Header, item);

            if (cellViewModel.AcceptsClipboardPaste)
            {
                cellViewModel.ClipboardPaste(cellContent.ToString());
            }
        }
    }

}
