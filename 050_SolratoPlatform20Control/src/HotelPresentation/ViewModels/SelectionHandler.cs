using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls.Primitives;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;

namespace Solrato.Platform20.Control.HotelPresentation.ViewModels
{
    /// <summary>
    /// Handles selecting wells in the 3D hotel.
    /// </summary>
    public class SelectionHandler
    {
        private readonly Method _method;

        /// <summary>
        /// Only the first entry decides SelectedTrayIndex, so with positions on several trays the
        /// view focuses on whichever tray the first selected row or vial uses.
        /// </summary>
        private readonly List<InjectPosition> _selectedPositions = new List<InjectPosition>();
        public event EventHandler<EventArgs> SelectionUpdated;
        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionHandler"/> class.
        /// </summary>
        /// <param name="method">The method to use for selection.</param>
        public SelectionHandler(Method method)
        {
            _method = method;
        }

        /// <summary>
        /// Gets a value indicating whether there is a selection.
        /// </summary>
        public bool HasSelection => _selectedPositions.Count > 0;

        /// <summary>
        /// Gets the selected row.
        /// </summary>
        public VariableTableRowViewModel SelectedRow { get; private set; }

        /// <summary>
        /// Gets the selected tray index.
        /// </summary>
        public int? SelectedTrayIndex { get; set; }

        /// <summary>
        /// Replaces the current selection with the given vials.
        /// </summary>
        /// <param name="selectedVials">The new vial selection.</param>
        public void SetSelectedVials(List<Vial> selectedVials)
        {
            // Each vial is mapped through the hotel of the method given at construction;
            // SelectedRow is cleared because a vial selection belongs to no row.
            SetNewSelection(null, selectedVials.Select(well => _method.Hotel.VialPosition(well)));
        }

        /// <summary>
        /// Replaces the current selection with the given row.
        /// </summary>
        /// <param name="row">The new selection.</param>
        public void SetSelectedPosition(VariableTableRowViewModel row)
        {
            // A null row yields no positions, so this clears the selection and sets
            // SelectedTrayIndex to null while still raising SelectionUpdated.
            SetNewSelection(row, GetPositionsUsed(row).Select(position => new InjectPosition(position)));
        }

        /// <summary>
        /// Replaces the current selection with the given rows.
        /// </summary>
        /// <param name="rows">The new selection.</param>
        public void SetSelectedPositions(List<VariableTableRowViewModel> rows)
        {
            // An empty or null list leaves the previous selection, tray index and row untouched
            // and raises no event, unlike a null single row, which clears.
            if (rows == null || rows.Count == 0)
            {
                return;
            }
            _selectedPositions.Clear();
            // Positions from all rows are concatenated without removing duplicates, so a position
            // used by two rows appears twice.
            rows.ForEach(row => _selectedPositions.AddRange(GetPositionsUsed(row).Select(position => new InjectPosition(position))));
            if (HasSelection && _selectedPositions[0].HotelPosition != null)
            {
                SelectedTrayIndex = _selectedPositions[0].HotelPosition.TrayIndex;
            }
            else
            {
                SelectedTrayIndex = null;
            }
            // Only the first row is kept as SelectedRow even though positions come from every row.
            SelectedRow = rows.First();
            RaiseSelectionChanged();
        }

        private void SetNewSelection(VariableTableRowViewModel row, IEnumerable<InjectPosition> positions)
        {
            _selectedPositions.Clear();
            _selectedPositions.AddRange(positions);
            // A first position with no HotelPosition gives no tray index even if later positions
            // have one.
            if (HasSelection && _selectedPositions[0].HotelPosition != null)
            {
                SelectedTrayIndex = _selectedPositions[0].HotelPosition.TrayIndex;
            }
            else
            {
                SelectedTrayIndex = null;
            }
            SelectedRow = row;
            RaiseSelectionChanged();
        }

        /// <summary>
        /// Checks if a given vial is part of the current selection.
        /// </summary>
        /// <param name="vial">The well to check.</param>
        /// <returns>True if the well is selected, or false otherwise.</returns>
        public bool IsVialSelected(Vial vial)
        {
            // A vial the hotel cannot place is reported as not selected rather than throwing.
            return _method.Hotel.TryGetVialPosition(vial, out var position) &&
                   _selectedPositions.Any(x => x.Equals(position));
        }

        /// <summary>
        /// Gets the positions used by a given row.
        /// </summary>
        /// <param name="row">The row for which to get used positions.</param>
        /// <returns>An enumeration of positions used by the row.</returns>
        protected IEnumerable<HotelPosition> GetPositionsUsed(VariableTableRowViewModel row)
        {
            if (row == null)
            {
                yield break;
            }

            // Both the assay step id and the cycle instance id must match the row; rows without an
            // AssayStep or CycleInstance would fail here.
            foreach (var instance in
                _method.AssaySteps.Where(s => s.Id == row.AssayStep.Id).SelectMany(step => step.CycleRunCollection)
                    .Where(ci => ci.InstanceId == row.CycleInstance.InstanceId))
            {
                foreach (var positionRow in instance.CycleDataRow.TotalCommandCycleDataList().SelectMany(c => c.PositionRows).SelectMany(pr => pr.Channels))
                {
                    // Channels without a solution position are skipped, so a row may yield no
                    // positions at all.
                    if (positionRow.SolutionPosition != null)
                    {
                        yield return positionRow.SolutionPosition.HotelPosition;
                    }
                }
            }
        }

        private void RaiseSelectionChanged()
        {
            SelectionUpdated?.Invoke(this, EventArgs.Empty);
        }
    }
}
