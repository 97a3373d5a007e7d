/*
 * Builds the item lists for chart context menus. Each static factory wraps a new ChartContextMenu,
 * which holds the marker-assignment model and the curve selection, inside a ChartMenuCreator. The
 * creator's delegate takes a ClipboardActions and builds the list only when it is invoked. The
 * variants differ in which groups they append, always in this order: a deselect item (only while
 * curves are selected), marker-assignment items, clipboard copy and save items, an optional export
 * item, and caller-supplied extras.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Export.File;
using Solrato.Platform20.Common.Resources.Behaviors;
using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings
{
    public class ChartContextMenu
    {
        /// <summary>
        /// Plain variant: deselect, clipboard and export items, with no marker items. The one
        /// ChartContextMenu is reused by every call of the delegate, so selection state is read
        /// when the list is built, not when the creator is made.
        /// </summary>
        public static IChartMenuCreator CreateChartMenuCreator(CurveMarkerAssignmentModel curveMarkerAssignmentModel,
            ISelectionModel selectedCurves,
            IDataExport dataExport)
        {
            var contextMenu = new ChartContextMenu(curveMarkerAssignmentModel, selectedCurves);
            return new ChartMenuCreator(chartClipboard => contextMenu.CreateContextMenuItems(chartClipboard, dataExport));
        }

        public static IChartMenuCreator CreateChartMenuCreatorWithExcludeAndMarkers(
            CurveMarkerAssignmentModel curveMarkerAssignmentModel,
            ISelectionModel selectedCurves,
            IDataExport dataExport)
        {
            var contextMenu = new ChartContextMenu(curveMarkerAssignmentModel, selectedCurves);
            // An empty list is passed so the shared builder's final AddRange gets a sequence;
            // List.AddRange throws on null.
            return new ChartMenuCreator(chartClipboard => contextMenu.CreateContextMenuItemsWithExcludeAndMarkers(chartClipboard, dataExport, new List<IMenuItemViewModel>()));
        }

        public static IChartMenuCreator CreateChartMenuCreatorWithExcludeAndMarkers(
            CurveMarkerAssignmentModel curveMarkerAssignmentModel,
            ISelectionModel selectedCurves,
            IDataExport dataExport,
            IEnumerable<IMenuItemViewModel> additionalMenuItems)
        {
            var contextMenu = new ChartContextMenu(curveMarkerAssignmentModel, selectedCurves);
            return new ChartMenuCreator(chartClipboard => contextMenu.CreateContextMenuItemsWithExcludeAndMarkers(chartClipboard, dataExport, additionalMenuItems));
        }

        /// <summary>
        /// Passing null for the export makes ExportMenuItems yield nothing, so this menu ends with
        /// the clipboard items and the empty extras.
        /// </summary>
        public static IChartMenuCreator CreateChartMenuCreatorWithExcludeAndMarkersNoExport(
            CurveMarkerAssignmentModel curveMarkerAssignmentModel,
            ISelectionModel selectedCurves)
        {
            return CreateChartMenuCreatorWithExcludeAndMarkers(curveMarkerAssignmentModel, selectedCurves, null);
        }

        /// <summary>
        /// Adjustment variant: deselect, marker and clipboard items, with no export item and no
        /// extras.
        /// </summary>
        public static IChartMenuCreator CreateAdjustmentChartMenuCreator(CurveMarkerAssignmentModel curveMarkerAssignmentModel,
            ISelectionModel selectedCurves)
        {
            var contextMenu = new ChartContextMenu(curveMarkerAssignmentModel, selectedCurves);
            return new ChartMenuCreator(chartClipboard => contextMenu.CreateAdjustmentContextMenuItems(chartClipboard));
        }

        /// <summary>
        /// Both references are stored and read again each time a menu is built, so later changes to
        /// the selection or the marker model show up in the next menu.
        /// </summary>
        internal ChartContextMenu(CurveMarkerAssignmentModel curveMarkerAssignmentModel,
            ISelectionModel selectedCurves)
        {
            _curveMarkerAssignmentModel = curveMarkerAssignmentModel;
            _selectedCurves = selectedCurves;
        }

        private ContextMenuItems CreateAdjustmentContextMenuItems(ClipboardActions chartClipboard)
        {
            var menuItems = new List<IMenuItemViewModel>();
            // The deselect item is added only while at least one curve is selected, and it is
            // always first.
            if (_selectedCurves.IsAnythingSelected)
            {
                menuItems.Add(CreateDeselectAllCurvesMenuItem(_selectedCurves));
            }

            menuItems.AddRange(MarkerAssignmentMenuItems.CreateMarkerAssignmentMenuItemsForSelection(
                _curveMarkerAssignmentModel));
            menuItems.AddRange(ClipboardMenuItems(chartClipboard));
            return new ContextMenuItems(menuItems);
        }

        /// <summary>
        /// Public so callers can build the full list directly. additionalMenuItems must not be null
        /// because List.AddRange throws on null, and its items always come last.
        /// </summary>
        public ContextMenuItems CreateContextMenuItemsWithExcludeAndMarkers(ClipboardActions chartClipboard,
            IDataExport dataExport,
            IEnumerable<IMenuItemViewModel> additionalMenuItems)
        {
            var menuItems = new List<IMenuItemViewModel>();
            if (_selectedCurves.IsAnythingSelected)
            {
                menuItems.Add(CreateDeselectAllCurvesMenuItem(_selectedCurves));
            }

            menuItems.AddRange(MarkerAssignmentMenuItems.CreateMarkerAssignmentMenuItemsForSelection(
                _curveMarkerAssignmentModel));
            menuItems.AddRange(ClipboardMenuItems(chartClipboard));
            menuItems.AddRange(ExportMenuItems(dataExport));
            menuItems.AddRange(additionalMenuItems);
            return new ContextMenuItems(menuItems);
        }

        /// <summary>
        /// Same as the marker variant without the marker items and without extras.
        /// </summary>
        private ContextMenuItems CreateContextMenuItems(ClipboardActions chartClipboard, IDataExport dataExport)
        {
            var menuItems = new List<IMenuItemViewModel>();
            if (_selectedCurves.IsAnythingSelected)
            {
                menuItems.Add(CreateDeselectAllCurvesMenuItem(_selectedCurves));
            }

            menuItems.AddRange(ClipboardMenuItems(chartClipboard));
            menuItems.AddRange(ExportMenuItems(dataExport));
            return new ContextMenuItems(menuItems);
        }

        /// <summary>
        /// The command captures the given selection and calls DeselectAll on it each time it runs.
        /// </summary>
        public static IMenuItemViewModel CreateDeselectAllCurvesMenuItem(ISelectionModel selection)
        {
            return new MenuItemViewModel
            {
                Header = "Deselect all curves",
                Command = new DelegateCommand(() =>
                {
                    selection.DeselectAll();
                })
            };
        }

        /// <summary>
        /// Non-square default: with isSquare false, the small, medium and large items copy at
        /// Small, Medium and Large.
        /// </summary>
        public static IEnumerable<IMenuItemViewModel> ClipboardMenuItems(ClipboardActions chartClipboard)
        {
            return ClipboardMenuItems(chartClipboard, false);
        }

        /// <summary>
        /// This is an iterator, so each enumeration creates five new item objects, and isSquare is
        /// captured in the lambdas. Only the three sized items depend on isSquare: "Copy graph"
        /// uses CopyToClipboard without a size, and "Save as..." uses SaveToFile.
        /// </summary>
        public static IEnumerable<IMenuItemViewModel> ClipboardMenuItems(ClipboardActions chartClipboard, bool isSquare)
        {
            yield return new MenuItemViewModel
            {
                Header = "Copy graph",
                IsCheckable = false,
                Command = new DelegateCommand(chartClipboard.CopyToClipboard)
            };
            yield return new MenuItemViewModel
            {
                Header = "Copy small image",
                IsCheckable = false,
                Command = new DelegateCommand(() =>
                {
                    chartClipboard.CopyToClipboard(isSquare ? ChartExportSizes.SmallSquare : ChartExportSizes.Small);
                })
            };
            yield return new MenuItemViewModel
            {
                Header = "Copy medium image",
                IsCheckable = false,
                Command = new DelegateCommand(() =>
                {
                    chartClipboard.CopyToClipboard(isSquare ? ChartExportSizes.MediumSquare : ChartExportSizes.Medium);
                })
            };
            yield return new MenuItemViewModel
            {
                Header = "Copy large image",
                IsCheckable = false,
                Command = new DelegateCommand(() =>
                {
                    chartClipboard.CopyToClipboard(isSquare ? ChartExportSizes.LargeSquare : ChartExportSizes.Large);
                })
            };
            yield return new MenuItemViewModel
            {
                Header = "Save as...",
                IsCheckable = false,
                Command = new DelegateCommand(chartClipboard.SaveToFile)
            };
        }

        /// <summary>
        /// Yields no items when dataExport is null and one "Export curves..." item otherwise. As an
        /// iterator, the null check runs when the sequence is enumerated, which the builders'
        /// AddRange calls do at once.
        /// </summary>
        public static IEnumerable<IMenuItemViewModel> ExportMenuItems(IDataExport dataExport)
        {
            if (dataExport == null)
            {
                yield break;
            }

            yield return new MenuItemViewModel
            {
                Header = "Export curves...",
                IsCheckable = false,
                Command = new SaveToFileCommand(dataExport)
            };
        }

        /// <summary>
        /// Set once in the constructor and shared by all menus built from this instance.
        /// </summary>
        private readonly CurveMarkerAssignmentModel _curveMarkerAssignmentModel;
        private readonly ISelectionModel _selectedCurves;
    }
}
