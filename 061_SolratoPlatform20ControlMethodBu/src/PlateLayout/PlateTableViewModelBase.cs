/*
 * Builds the per-rack plate tables of a method and renders them for printing. CreatePlates and
 * CreatePlatesWithPositioning both lead to one private factory that walks the method's hotel trays
 * and racks and picks a table view model for each rack. It builds eight-needle tables when an
 * active configuration belongs to the eight-needle family, and otherwise single-needle tables
 * chosen by rack size. GetPlateTables then turns such a list into one printable flow-document
 * section. Eight-needle tables get a position column, an optional volume column and eight channel
 * columns, while single-needle tables become a row-by-column grid through
 * GetSolrato1SeriesPlateSection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Helpers;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.Print;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.ExportConcentrationTable;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PlateLayout {
    /// <summary>
    /// Holds the method and rack a table shows and resolves well colors. Derived tables supply
    /// rows, ordering and variable visibility through the virtual members.
    /// </summary>
    public class PlateTableViewModelBase : PropertyChangedNotifier {
        protected Method Method { get; }
        protected Rack Rack { get; }
        private IWellColorProvider WellColorProvider { get; }

        /// <summary>
        /// Is 0 unless overridden. GetPlateTables uses it to choose page-break behaviour and to
        /// skip single-needle tables with no rows.
        /// </summary>
        public virtual int RowCount { get; }

        /// <summary>
        /// Printed as the title of single-needle tables, while eight-needle tables print PlateName
        /// directly.
        /// </summary>
        public virtual string PlateDisplayName => PlateName;
        public string PlateName => Rack.Name;

        protected PlateTableViewModelBase(Method method, Rack rack, IWellColorProvider wellColorProvider) {
            this.Method = method;
            this.Rack = rack;
            this.WellColorProvider = wellColorProvider;
        }

        /// <summary>
        /// Does nothing by default, so only overriding tables react to a sort order change.
        /// </summary>
        public virtual void UpdateGridRowOrder(ListSortDirection positionSortOrder) {
        }

        /// <summary>
        /// Does nothing by default, so only overriding tables react to these visibility settings.
        /// </summary>
        public virtual void UpdatePlateTableVariableVisibility(List<PlateTableVariableVisibility> includedData, bool includeConcentation,
            bool includeDilution) {
        }

        /// <summary>
        /// Finds the control type assigned to the vial's solution in the method, using the first
        /// matching entry. A solution with no entry is colored as
        /// MethodRunInjectionControlType.None.
        /// </summary>
        protected WellColor GetWellColor(Vial vial) {
            var controlType = Method.ControlTypeSolutions.FirstOrDefault(t => t.Solution == vial.VialContent.Solution)?.ControlType ??
                              MethodRunInjectionControlType.None;
            return WellColorProvider.GetColor(vial, controlType);
        }

        /// <summary>
        /// Variant without repositioning. It passes the plate layout view model but no positioning
        /// controls, method wrapper or repositioner.
        /// </summary>
        public static List<PlateTableViewModelBase> CreatePlates(ActiveConfigurations activeConfigurations, Method method,
            PlateLayoutViewModel plateLayoutViewModel, IWellColorProvider wellColorProvider, IDialogService dialogService) {
            return CreatePlates(activeConfigurations, method, plateLayoutViewModel, false, null, null, wellColorProvider, dialogService);
        }

        /// <summary>
        /// Variant for positioning. It passes the method wrapper and repositioner and no plate
        /// layout view model, and uses allowRepositioning as the flag for showing positioning
        /// controls.
        /// </summary>
        public static List<PlateTableViewModelBase> CreatePlatesWithPositioning(ActiveConfigurations activeConfigurations,
            MethodBuilderMethod methodBuilderMethod, IRepositioner repositioner, IWellColorProvider wellColorProvider,
            bool allowRepositioning, IDialogService dialogService) {
            return CreatePlates(activeConfigurations, methodBuilderMethod.Method, null, allowRepositioning, methodBuilderMethod,
                repositioner, wellColorProvider, dialogService);
        }

        private static List<PlateTableViewModelBase> CreatePlates(ActiveConfigurations activeConfigurations, Method method,
            PlateLayoutViewModel plateLayoutViewModel, bool includePositioningControls, MethodBuilderMethod methodBuilderMethod,
            IRepositioner repositioner, IWellColorProvider wellColorProvider, IDialogService dialogService) {
            // Needle capabilities come from the first included configuration, so First throws if
            // none is included. The hotel view model is only used by eight-needle tables.
            var hotelViewModel = new EnterVariablesTable.Columns.HotelViewModel(method.Hotel, activeConfigurations.Included.First().SystemConfiguration.Capabilities.Needles,
                method.PositioningSettings);
            // When any active configuration belongs to the Solrato8xx family, every rack of a
            // tray with booked vials gets an eight-needle table. The per-rack booking check and
            // the plate-size rules below do not apply in that case. Tables that end up with no
            // rows are dropped instead.
            if (activeConfigurations.ContainsInstrumentTypeFamily(InstrumentTypeFamily.Solrato8Needle)) {
                return new List<PlateTableViewModelBase>(method.Hotel.Trays.Where(t => t.ContainsAnyBookedVials())
                    .SelectMany(t => t)
                    .Select(p => new PlateTable8NeedleViewModel(method, p, includePositioningControls, repositioner, hotelViewModel,
                        methodBuilderMethod, wellColorProvider, dialogService)).Where(p => p.Rows.Count > 0)
                    .ToList());
            }

            // Single-needle path: a rack gets a table only if it holds booked vials itself. Racks
            // matching none of the sizes below are skipped without a table.
            var plates = new List<PlateTableViewModelBase>();
            foreach (var tray in method.Hotel.Trays) {
                if (tray.ContainsAnyBookedVials()) {
                    foreach (var rack in tray) {
                        if (rack.ContainsAnyBookedVials()) {
                            // A 96-position rack maps to exactly one table.
                            if (rack.PositionCount == 96) {
                                plates.Add(new PlateTable96Plate1NeedleViewModel(method, rack, wellColorProvider, plateLayoutViewModel));
                            } else if (rack.PositionCount == 384) {
                                // A 384-position rack yields two tables built from the same rack,
                                // told apart by the last argument, 0 or 1.
                                plates.Add(new PlateTable384Plate1NeedleViewModel(method, rack, wellColorProvider, plateLayoutViewModel, 0));
                                plates.Add(new PlateTable384Plate1NeedleViewModel(method, rack, wellColorProvider, plateLayoutViewModel, 1));
                            } else if (rack.RackDefinition.VialsCount == 43) {
                                plates.Add(new PlateTableReagentPlateA1NeedleViewModel(method, rack, wellColorProvider, plateLayoutViewModel));
                            } else if (rack.RackDefinition.VialsCount == 21) {
                                plates.Add(new PlateTableReagentPlateB1NeedleViewModel(method, rack, wellColorProvider, plateLayoutViewModel));
                            }
                        }
                    }
                }
            }

            return plates;
        }

        /// <summary>
        /// Every table goes into one outer section created by PrintFactory.NewSection, in list
        /// order. Eight-needle tables are rendered inline here, and single-needle tables are added
        /// only when RowCount is above zero. Tables of any other type produce nothing.
        /// </summary>
        public static Block GetPlateTables(List<PlateTableViewModelBase> plates, bool isVolumeVisible, bool isWellIndicatorVisible) {
            var finalSection = PrintFactory.NewSection;
            var plateSectionRowCount = 8;

            foreach (var pt in plates) {
                if (pt is PlateTable8NeedleViewModel plate) {
                    // Each eight-needle table gets its own section. It stays NewSectionNoPageBreak
                    // unless the table has more than eight rows: for example, RowCount 12 switches
                    // to NewSection, while RowCount 8 does not.
                    var newSection = PrintFactory.NewSectionNoPageBreak;

                    if (plates != null && pt.RowCount > plateSectionRowCount) {
                        newSection = PrintFactory.NewSection;
                    }

                    var table = PrintFactory.NewEmptyTable;
                    var tableHeaderGroup = new TableRowGroup();

                    var newHeaderParagraph = PrintFactory.GetNewParagraph(true, true);
                    newHeaderParagraph.Padding = new Thickness(0, 0, 0, 0);
                    newHeaderParagraph.Inlines.Add(plate.PlateName);
                    var newHeaderRow = new TableRow();
                    // The title spans all columns: the position column plus eight channels, plus
                    // one more when volume is shown, giving 10 or 9.
                    var headerCell = new TableCell(newHeaderParagraph) {Padding = new Thickness(0, 0, 0, 0), ColumnSpan = isVolumeVisible ? 10 : 9};

                    newHeaderRow.Cells.Add(headerCell);
                    tableHeaderGroup.Rows.Add(newHeaderRow);

                    var headerRow = new TableRow() {Background = ResourceFinder.GetBrush("TableHeaderBackground")};
                    headerRow.Cells.Add(PrintFactory.GetNewCell("Leftmost" + Environment.NewLine + "position", 12));
                    if (isVolumeVisible) {
                        headerRow.Cells.Add(PrintFactory.GetNewCell("Volume" + Environment.NewLine + "µl", 12, TextAlignment.Center));
                    }

                    // Each channel heading shows that channel's plate columns above its channel
                    // label.
                    headerRow.Cells.Add(PrintFactory.GetNewCell(plate.Channel1PlateColumns + Environment.NewLine + "Channel 1", 12, TextAlignment.Center));
                    headerRow.Cells.Add(PrintFactory.GetNewCell(plate.Channel2PlateColumns + Environment.NewLine + "Channel 2", 12, TextAlignment.Center));
                    headerRow.Cells.Add(PrintFactory.GetNewCell(plate.Channel3PlateColumns + Environment.NewLine + "Channel 3", 12, TextAlignment.Center));
                    headerRow.Cells.Add(PrintFactory.GetNewCell(plate.Channel4PlateColumns + Environment.NewLine + "Channel 4", 12, TextAlignment.Center));
                    headerRow.Cells.Add(PrintFactory.GetNewCell(plate.Channel5PlateColumns + Environment.NewLine + "Channel 5", 12, TextAlignment.Center));
                    headerRow.Cells.Add(PrintFactory.GetNewCell(plate.Channel6PlateColumns + Environment.NewLine + "Channel 6", 12, TextAlignment.Center));
                    headerRow.Cells.Add(PrintFactory.GetNewCell(plate.Channel7PlateColumns + Environment.NewLine + "Channel 7", 12, TextAlignment.Center));
                    headerRow.Cells.Add(PrintFactory.GetNewCell(plate.Channel8PlateColumns + Environment.NewLine + "Channel 8", 12, TextAlignment.Center));
                    tableHeaderGroup.Rows.Add(headerRow);

                    foreach (var row in plate.Rows) {
                        var tableRow = new TableRow();
                        // The indicator brush is looked up by the name of the row's
                        // LeftmostPositionWellColor value and is null when indicators are hidden.
                        // Mix positions are flagged to the position cell.
                        tableRow.Cells.Add(PrintFactory.GetNewPositionCell(row.Position, 12,
                            (isWellIndicatorVisible ? ResourceFinder.GetBrush(row.LeftmostPositionWellColor.ToString()) : null), row.IsMixPosition));
                        if (isVolumeVisible) {
                            tableRow.Cells.Add(PrintFactory.GetNewCell(row.Volume, 12, TextAlignment.Right));
                        }

                        // Cells must follow the header order: position, optional volume, then
                        // channels 1 to 8.
                        tableRow.Cells.Add(PrintFactory.GetNewCell(row.Channel1.Content, 12));
                        tableRow.Cells.Add(PrintFactory.GetNewCell(row.Channel2.Content, 12));
                        tableRow.Cells.Add(PrintFactory.GetNewCell(row.Channel3.Content, 12));
                        tableRow.Cells.Add(PrintFactory.GetNewCell(row.Channel4.Content, 12));
                        tableRow.Cells.Add(PrintFactory.GetNewCell(row.Channel5.Content, 12));
                        tableRow.Cells.Add(PrintFactory.GetNewCell(row.Channel6.Content, 12));
                        tableRow.Cells.Add(PrintFactory.GetNewCell(row.Channel7.Content, 12));
                        tableRow.Cells.Add(PrintFactory.GetNewCell(row.Channel8.Content, 12));
                        tableHeaderGroup.Rows.Add(tableRow);
                    }

                    // Title, header and data rows all share this single row group.
                    table.RowGroups.Add(tableHeaderGroup);
                    newSection.Blocks.Add(table);
                    finalSection.Blocks.Add(newSection);
                } else {
                    if (pt is PlateTable1NeedleViewModelBase plate1Needle && plate1Needle.RowCount > 0) {
                        finalSection.Blocks.Add(GetSolrato1SeriesPlateSection(plate1Needle, isVolumeVisible, isWellIndicatorVisible));
                    }
                }
            }

            return finalSection;
        }

        /// <summary>
        /// Lays out one single-needle table as a grid. A leading column holds 1-based row numbers,
        /// followed by one column per entry in ColumnHeaders, and the title cell spans all of them.
        /// </summary>
        private static Section GetSolrato1SeriesPlateSection(PlateTable1NeedleViewModelBase singleNeedlePlate, bool isVolumeVisible,
            bool isWellIndicatorVisible) {
            var newSection = PrintFactory.NewSectionNoPageBreak;

            var table = PrintFactory.NewEmptyTable;
            var tableHeaderGroup = new TableRowGroup();
            var plateSectionRowCount = 8;

            var newHeaderParagraph = PrintFactory.GetNewParagraph(true, true);
            newHeaderParagraph.Padding = new Thickness(0, 0, 0, 0);
            newHeaderParagraph.Inlines.Add(singleNeedlePlate.PlateDisplayName);
            var newHeaderRow = new TableRow();
            var headerCell = new TableCell(newHeaderParagraph) {
                Padding = new Thickness(0, 0, 0, 0),
                ColumnSpan = singleNeedlePlate.ColumnHeaders.Count + 1
            };

            newHeaderRow.Cells.Add(headerCell);
            tableHeaderGroup.Rows.Add(newHeaderRow);

            var headerRow = new TableRow() {Background = ResourceFinder.GetBrush("TableHeaderBackground")};
            // Blank corner cell above the row-number column.
            headerRow.Cells.Add(PrintFactory.GetNewCell("", 12, TextAlignment.Center));
            for (int i = 0; i < singleNeedlePlate.ColumnHeaders.Count; i++) {
                headerRow.Cells.Add(PrintFactory.GetNewCell(singleNeedlePlate.ColumnHeaders[i], 12, TextAlignment.Center));
            }

            tableHeaderGroup.Rows.Add(headerRow);

            foreach (var row in singleNeedlePlate.Rows) {
                var tableRow = new TableRow();

                // RowIndex is zero-based, so index 0 prints as " 1".
                tableRow.Cells.Add(PrintFactory.GetNewCell(string.Format(CultureInfo.CurrentCulture, " {0}", row.RowIndex + 1), 12,
                    TextAlignment.Center));
                for (int i = 0; i < singleNeedlePlate.ColumnHeaders.Count; i++) {
                    // A row may have fewer columns than the table has headers. Booked positions
                    // print their volume, content, well color and mix flag, with indicator and
                    // volume visibility passed through.
                    if (i < row.Columns.Count && row.Columns[i].IsBooked) {
                        tableRow.Cells.Add(PrintFactory.GetNewSolrato1SeriesCell(row.Columns[i].Volume, row.Columns[i].Content, 12,
                            ResourceFinder.GetBrush(row.Columns[i].WellColor.ToString()), row.Columns[i].IsMixPosition,
                            isWellIndicatorVisible, isVolumeVisible));
                    }else if (i < row.Columns.Count) {
                        // An existing but unbooked position prints as an empty bordered cell.
                        tableRow.Cells.Add(new TableCell() {
                            FontSize = 12,
                            Padding = new Thickness(0),
                            BorderThickness = new Thickness(0.5),
                            BorderBrush = ResourceFinder.GetBrush("TableHeaderBackground"),
                        });
                    }
                    else {
                        // Header slots past the end of the row are shaded with the header
                        // background, so every printed row has the full column count.
                        tableRow.Cells.Add(new TableCell() {
                            FontSize = 12,
                            Padding = new Thickness(0),
                            BorderThickness = new Thickness(0.5),
                            Background = ResourceFinder.GetBrush("TableHeaderBackground"),
                            BorderBrush = ResourceFinder.GetBrush("TableHeaderBackground"),
                        });;
                    }
                }

                tableHeaderGroup.Rows.Add(tableRow);
            }

            // The section type is decided only after the rows are built. Fewer than eight rows
            // switches to NewSection: for example, RowCount 4 gets NewSection, while RowCount 8 or
            // 16 keeps the no-page-break section.
            if (singleNeedlePlate.RowCount < plateSectionRowCount) {
                newSection = PrintFactory.NewSection;
            }

            table.RowGroups.Add(tableHeaderGroup);
            newSection.Blocks.Add(table);

            return newSection;
        }
    }
}
