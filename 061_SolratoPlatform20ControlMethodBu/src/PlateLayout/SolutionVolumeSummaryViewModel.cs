/*
 * Builds a summary grid of the booked vials in the method's hotel, with one row for each distinct
 * vial content, holding its well count and summed volume. UpdateData runs the whole cycle: it
 * collects racks from trays that hold booked vials, groups their vials into rows, sorts the rows
 * by the order stored on the method and rebuilds the columns. Each column is paired with a static
 * function that produces a cell, and RowColumnMapping asks a column for the cell of a given row.
 * Setting SortOrder writes the order to the method and re-sorts the existing rows without
 * regrouping them.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Comparer;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Control.Common.Formatters;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.CycleRunList;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.ExportConcentrationTable;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PlateLayout
{
    public class SolutionVolumeSummaryViewModel : PropertyChangedNotifier
    {
        /// <summary>
        /// Stores the sort order, so the chosen order is kept on this method; UpdateData reads its
        /// data from the method passed to it, not from this field.
        /// </summary>
        private readonly Method _method;
        public SolutionVolumeSummaryViewModel(Method method)
        {
            _method = method;
            OrderedSolutionVolumeSummaryRows = new List<SolutionVolumeSummaryRowViewModel>();
            SolutionVolumeSummaryRows = new List<SolutionVolumeSummaryRowViewModel>();
            Columns = new ObservableCollection<SolutionVolumeSummaryColumnViewModel>();
        }
        /// <summary>
        /// Unsorted rows in the order their vial content was first met; column building and sorting
        /// both read from this list.
        /// </summary>
        private List<SolutionVolumeSummaryRowViewModel> SolutionVolumeSummaryRows { get; }
        /// <summary>
        /// Replaced with a new list on every sort rather than changed in place, so bindings receive
        /// a new instance along with the notification.
        /// </summary>
        public List<SolutionVolumeSummaryRowViewModel> OrderedSolutionVolumeSummaryRows { get; private set; }
        public ObservableCollection<SolutionVolumeSummaryColumnViewModel> Columns { get; }
        public TotalVolumeGridSortOrder SortOrder
        {
            get { return _method.TotalVolumeGridSortOrder; }
            set
            {
                // Returns early when the value is unchanged, which avoids a redundant notification
                // and re-sort.
                if (value == _method.TotalVolumeGridSortOrder)
                    return;
                _method.TotalVolumeGridSortOrder = value;
                RaisePropertyChanged(() => SortOrder);
                UpdateRowOrder(value);
            }
        }
        /// <summary>
        /// Rows must be generated before sorting and before columns are built, because
        /// CreateColumns decides which optional columns to show from the rows.
        /// </summary>
        public void UpdateData(Method method)
        {
            // Only trays that report booked vials contribute, and each of those trays is flattened
            // into its racks.
            var racks = method.Hotel.Trays.Where(t => t.ContainsAnyBookedVials()).SelectMany(t => t).ToList();
            GenerateTableData(racks);
            UpdateRowOrder(SortOrder);
            CreateColumns();
        }
        /// <summary>
        /// Rebuilds the columns from scratch. Solution comes first, then concentration, molecular
        /// weight and dilution, each only if at least one row uses it. Variable columns follow, and
        /// well count and total volume come last.
        /// </summary>
        private void CreateColumns()
        {
            Columns.Clear();
            Columns.Add(new SolutionVolumeSummaryColumnViewModel(nameof(SolutionVolumeSummaryRowViewModel.Solution), false, FindSolution));
            if (SolutionVolumeSummaryRows.Any(x => x.PositioningVialKey.Concentration.Used))
            {
                Columns.Add(new SolutionVolumeSummaryColumnViewModel(nameof(PositioningVial.Concentration), true, FindConcentration));
            }

            if (SolutionVolumeSummaryRows.Any(x => x.PositioningVialKey.MolecularWeight.Used))
            {
                Columns.Add(new SolutionVolumeSummaryColumnViewModel("Molecular weight", "Da", true, FindMolecularWeight));
            }
            if (SolutionVolumeSummaryRows.Any(x => x.PositioningVialKey.Dilution.Used))
            {
                Columns.Add(new SolutionVolumeSummaryColumnViewModel("Dilution", true, FindDilution));
            }

            // Collects variables that are distinct by ordinal name, and the first occurrence wins.
            // For example, if one row defines "pH" as a number and a later row defines it as text,
            // the column is numeric.
            var columnNames = new List<PositioningVialVariable>();

            foreach (var row in SolutionVolumeSummaryRows)
            {
                foreach (var variable in row.PositioningVialKey.Variables)
                {
                    if (!columnNames.Any(x => x.Name.Equals(variable.Name, StringComparison.Ordinal)))
                    {
                        columnNames.Add(variable);
                    }
                }
            }

            foreach (var column in columnNames)
            {
                // The header passed here is the variable name, and FindVariableValue uses that
                // header to look the variable up in each row.
                Columns.Add(new SolutionVolumeSummaryColumnViewModel(column.Name, column.ValueType != (int)VariableValueType.Text, FindVariableValue));
            }

            Columns.Add(new SolutionVolumeSummaryColumnViewModel("Number of wells",
                                                                 true, FindNumberOfWells));
            Columns.Add(new SolutionVolumeSummaryColumnViewModel("Total volume", "µl", true, FindTotalVolume));
        }
        /// <summary>
        /// A row without the variable gets "-", and a text variable is shown as a string. Any other
        /// value is cast to double?, so it must be a boxed double or null; null gives an empty
        /// cell.
        /// </summary>
        private static IDynamicDataGridCellViewModel FindVariableValue(SolutionVolumeSummaryRowViewModel row, string header, bool isNumeric)
        {
            var value = row.PositioningVialKey.Variables.FirstOrDefault(x => string.Equals(x.Name, header, StringComparison.Ordinal));

            if (value == null)
            {
                return new CycleRunListCellViewModel("-", isNumeric);
            }

            if (value.ValueType == (int)VariableValueType.Text)
            {
                return new CycleRunListCellViewModel((string)value.Value);
            }

            var dblVal = (double?)value.Value;
            return dblVal.HasValue ? new CycleRunListCellViewModel(dblVal.Value) : new CycleRunListCellViewModel(string.Empty);
        }
        /// <summary>
        /// Same pattern as molecular weight and concentration: "-" when the row's vial content does
        /// not use the property, and an empty cell when it is used but has no value.
        /// </summary>
        private static IDynamicDataGridCellViewModel FindDilution(SolutionVolumeSummaryRowViewModel row, string header, bool isNumeric)
        {
            if (!row.PositioningVialKey.Dilution.Used)
            {
                return new CycleRunListCellViewModel("-", isNumeric);
            }

            return row.PositioningVialKey.Dilution.Value.HasValue ? new CycleRunListCellViewModel(row.PositioningVialKey.Dilution.Value.Value) : new CycleRunListCellViewModel(string.Empty);
        }
        private static IDynamicDataGridCellViewModel FindMolecularWeight(SolutionVolumeSummaryRowViewModel row, string header, bool isNumeric)
        {
            if (!row.PositioningVialKey.MolecularWeight.Used)
            {
                return new CycleRunListCellViewModel("-", isNumeric);
            }

            return row.PositioningVialKey.MolecularWeight.Value.HasValue ? new CycleRunListCellViewModel(row.PositioningVialKey.MolecularWeight.Value.Value) : new CycleRunListCellViewModel(string.Empty);
        }
        /// <summary>
        /// Unlike the other optional columns, the value is formatted as text together with the
        /// vial's concentration unit, and the cell is still marked numeric.
        /// </summary>
        private static IDynamicDataGridCellViewModel FindConcentration(SolutionVolumeSummaryRowViewModel row, string header, bool isNumeric)
        {
            if (!row.PositioningVialKey.Concentration.Used)
            {
                return new CycleRunListCellViewModel("-", isNumeric);
            }

            return row.PositioningVialKey.Concentration.Value.HasValue
                       ? new CycleRunListCellViewModel(ConcentrationFormatter.Format(row.PositioningVialKey.Concentration.Value.Value, row.PositioningVialKey.ConcentrationUnit), true)
                       : new CycleRunListCellViewModel(string.Empty);
        }
        /// <summary>
        /// Header and isNumeric are ignored; they are only there to fit the shared cell-producer
        /// signature.
        /// </summary>
        private static IDynamicDataGridCellViewModel FindNumberOfWells(SolutionVolumeSummaryRowViewModel row, string header, bool isNumeric)
        {
            return new CycleRunListCellViewModel(row.NumberOfWells);
        }
        private static IDynamicDataGridCellViewModel FindTotalVolume(SolutionVolumeSummaryRowViewModel row, string header, bool isNumeric)
        {
            return new CycleRunListCellViewModel(row.TotalVolume);
        }
        private static IDynamicDataGridCellViewModel FindSolution(SolutionVolumeSummaryRowViewModel row, string header, bool isNumeric)
        {
            return new CycleRunListCellViewModel(row.Solution);
        }
        /// <summary>
        /// A vial counts only if its content is not an EmptyPositioningVial, it is booked and its
        /// content's channel is used. Vials whose contents are equal merge into one row. For
        /// example, three such vials with volumes 50, 50 and 100 give NumberOfWells 3 and
        /// TotalVolume 200.
        /// </summary>
        private void GenerateTableData(List<Rack> racks)
        {
            SolutionVolumeSummaryRows.Clear();
            // The key is the PositioningVial itself, so grouping depends on that type's equality
            // and hash code.
            var summaryMap = new Dictionary<PositioningVial, SolutionVolumeSummaryRowViewModel>();
            foreach (var vial in from rack in racks from vial in rack.Vials where !(vial.VialContent is EmptyPositioningVial) && vial.IsBooked && vial.VialContent.IsChannelUsed && vial.IsBooked && vial.VialContent.IsChannelUsed select vial)
            {
                if (!summaryMap.TryGetValue(vial.VialContent, out var summaryRow))
                {
                    summaryRow = new SolutionVolumeSummaryRowViewModel
                    {
                        PositioningVialKey = vial.VialContent,
                        Solution = vial.VialContent.Solution,
                        NumberOfWells = 0,
                        TotalVolume = 0
                    };
                    // The list keeps rows in the order they were first met, while the dictionary
                    // gives the lookup for later vials with the same content.
                    SolutionVolumeSummaryRows.Add(summaryRow);
                    summaryMap.Add(vial.VialContent, summaryRow);
                }

                summaryRow.NumberOfWells++;
                summaryRow.TotalVolume += GetUsedVialVolume(vial);
            }
        }
        /// <summary>
        /// Buffer and Diluent contents count the vial's maximum volume, and all other contents
        /// count the current volume. For example, a buffer vial with MaxVolume 300 and Volume 120
        /// adds 300.
        /// </summary>
        private static int GetUsedVialVolume(Vial vial)
        {
            return vial.VialContent.PositionRowType == PositionRowType.Buffer || vial.VialContent.PositionRowType == PositionRowType.Diluent ? vial.MaxVolume : vial.Volume;
        }
        /// <summary>
        /// Supports three orders. Volume and well count sort descending, and ties fall back to
        /// solution name, then concentration, molecular weight and dilution using their default
        /// comparers. An unlisted enum value throws.
        /// </summary>
        private void UpdateRowOrder(TotalVolumeGridSortOrder sortOrder)
        {
            var sortedVals = new List<SolutionVolumeSummaryRowViewModel>();
            switch (sortOrder)
            {
                case TotalVolumeGridSortOrder.Solution:
                    // Solution names are compared with NaturalSortComparer.Default, and rows that
                    // tie on every vial property put the larger total volume first.
                    sortedVals.AddRange(SolutionVolumeSummaryRows
                        .OrderBy(x => x.Solution, NaturalSortComparer.Default)
                        .ThenBy(x => x.PositioningVialKey.Concentration)
                        .ThenBy(x => x.PositioningVialKey.MolecularWeight)
                        .ThenBy(x => x.PositioningVialKey.Dilution)
                        .ThenByDescending(y => y.TotalVolume)
                        .ToList());
                    break;
                case TotalVolumeGridSortOrder.Volume:
                    sortedVals.AddRange(SolutionVolumeSummaryRows
                        .OrderByDescending(y => y.TotalVolume)
                        .ThenBy(x => x.Solution, NaturalSortComparer.Default)
                        .ThenBy(x => x.PositioningVialKey.Concentration)
                        .ThenBy(x => x.PositioningVialKey.MolecularWeight)
                        .ThenBy(x => x.PositioningVialKey.Dilution)
                        .ToList());
                    break;
                case TotalVolumeGridSortOrder.Wells:
                    sortedVals.AddRange(SolutionVolumeSummaryRows
                        .OrderByDescending(y => y.NumberOfWells)
                        .ThenBy(x => x.Solution, NaturalSortComparer.Default)
                        .ThenBy(x => x.PositioningVialKey.Concentration)
                        .ThenBy(x => x.PositioningVialKey.MolecularWeight)
                        .ThenBy(x => x.PositioningVialKey.Dilution)
                        .ToList());
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(sortOrder), sortOrder, null);
            }
            // The new list is assigned before the notification, so listeners read the sorted rows.
            OrderedSolutionVolumeSummaryRows = sortedVals;
            RaisePropertyChanged(() => OrderedSolutionVolumeSummaryRows);
        }
        /// <summary>
        /// Both arguments are cast to the concrete column and row types, so passing any other type
        /// throws InvalidCastException.
        /// </summary>
        public DynamicDataGridMappedValueHandler RowColumnMapping { get; } = new DynamicDataGridMappedValueHandler((column, row) => ((SolutionVolumeSummaryColumnViewModel)column).ValueFor((SolutionVolumeSummaryRowViewModel)row));
    }
}
