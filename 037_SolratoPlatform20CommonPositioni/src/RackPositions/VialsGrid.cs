using System;

namespace Solrato.Platform20.Common.Positioning.RackPositions {
    /// <summary>
    /// Class keeps a grid of the vial model.
    /// </summary>
    public class VialsGrid {
        #region members

        /// <summary>
        /// Two dimensional array with positions of the vials.
        /// </summary>
        private Vial[][] _grid;

        /// <summary>
        /// Gets number of rows in the grid.
        /// </summary>
        public int RowCount { get; private set; }

        /// <summary>
        /// Gets number of columns in the grid.
        /// </summary>
        public int ColCount { get; private set; }

        /// <summary>
        /// Gets if we are connected to a grid.
        /// </summary>
        public bool IsAvailable { get; private set; }
        #endregion members

        #region properties

        /// <summary>
        /// Accessor to a position in the grid.
        /// </summary>
        /// <param name="row">The row position.</param>
        /// <param name="col">The column position.</param>
        /// <returns>The vial in the given position.</returns>
        /// <exception cref="System.InvalidOperationException">Thrown if the grid is not available.</exception>
        public Vial Vial(int row, int col) {
            // Throws only when the grid was built from null; an empty array still counts as
            // available.
            if (!IsAvailable) {
                throw new System.InvalidOperationException("Vial grid is not available");
            }
            // Row and column are not range-checked here, so out-of-range indices raise
            // IndexOutOfRangeException from the array.
            return _grid[row][col];
        }

        /// <summary>
        /// Array accessor to a vial model.
        /// </summary>
        /// <param name="row">The row position.</param>
        /// <param name="col">The column position.</param>
        /// <returns>The vial in the given position.</returns>
        public Vial this[int row, int col] {
            get { return Vial(row, col); }
        }
        #endregion properties


        /// <summary>
        /// Constructor taking the vial grid as the param.
        /// </summary>
        /// <param name="grid">The grid of vials</param>
        public VialsGrid(Vial[][] grid) {
            _grid = grid;
            if (_grid == null) {
                RowCount = 0;
                ColCount = 0;
            } else {
                // The column count is taken from the first row only, so every row is assumed to
                // have the same length.
                RowCount = _grid.GetLength(0);
                if (RowCount == 0) {
                    ColCount = 0;
                } else {
                    ColCount = _grid[0].GetLength(0);
                }
            }
            // Availability depends only on null: a zero-row grid is available with RowCount and
            // ColCount both 0.
            IsAvailable = grid != null;
        }


        /// <summary>
        /// Creates a copy of this object.
        /// </summary>
        /// <param name="useTheseVials">Vials to look up by name for the new grid, or null to reuse the same vials.</param>
        /// <returns>A new vials grid.</returns>
        public VialsGrid Clone(Vials useTheseVials) {
            // An unavailable grid clones to another unavailable grid rather than to an empty one.
            if (!IsAvailable) {
                return new VialsGrid(null);
            }

            var newGrid = new Vial[RowCount][];
            for (int row = 0; row < RowCount; row++) {
                newGrid[row] = new Vial[ColCount];
                for (int col = 0; col < ColCount; col++) {
                    // With no vial set given, the new grid shares the same Vial objects, so
                    // changing a vial's Row or Column shows in both grids.
                    if (useTheseVials == null) {
                        newGrid[row][col] = _grid[row][col];
                    } else {
                        var vialName = _grid[row][col].Name;
                        // Each vial is looked up by name in the given set; its Row and Column are
                        // not reassigned here.
                        newGrid[row][col] = useTheseVials.GetVial(vialName);
                    }
                }
            }
            return new VialsGrid(newGrid);
        }

        /// <summary>
        /// Creates a copy of this object using the same vials.
        /// </summary>
        /// <returns>A new vials grid.</returns>
        public VialsGrid Clone() {
            return Clone(null);
        }

        /// <summary>
        /// Mirrors the rows top to bottom in place and rewrites each moved vial's Row and Column so
        /// they match its new cell. The middle row of an odd count stays untouched; a null cell
        /// would throw.
        /// </summary>
        private void SwapLineOrder() {
            for (int lowRowIndex = 0, topRowIndex = RowCount - 1; lowRowIndex < topRowIndex; lowRowIndex++, topRowIndex--) {
                for (int col = 0; col < ColCount; col++) {
                    var temp = _grid[lowRowIndex][col];
                    _grid[lowRowIndex][col] = _grid[topRowIndex][col];
                    _grid[lowRowIndex][col].Row = lowRowIndex;
                    _grid[lowRowIndex][col].Column = col;

                    _grid[topRowIndex][col] = temp;
                    _grid[topRowIndex][col].Row = topRowIndex;
                    _grid[topRowIndex][col].Column = col;
                }
            }
        }

        /// <summary>
        /// Mirrors the columns left to right in place, keeping each vial's Row and Column in step
        /// with its new cell.
        /// </summary>
        private void SwapColumnOrder() {
            for (int leftColIndex = 0, rightColIndex = ColCount - 1; leftColIndex < rightColIndex; leftColIndex++, rightColIndex--) {
                for (int line = 0; line < RowCount; line++) {
                    var temp = _grid[line][leftColIndex];
                    _grid[line][leftColIndex] = _grid[line][rightColIndex];
                    _grid[line][leftColIndex].Row = line;
                    _grid[line][leftColIndex].Column = leftColIndex;

                    _grid[line][rightColIndex] = temp;
                    _grid[line][rightColIndex].Row = line;
                    _grid[line][rightColIndex].Column = rightColIndex;
                }
            }
        }

        /// <summary>
        /// Normalize grid:
        /// If position naming is vial numbering: Sets lower left, right ... to upper left in the grid object. 
        /// If position naming is Well/Pool : If the user selects the wells in reverse they are still expected to be placed in proper order in the grid
        /// </summary>
        internal void NormalizeGridBasedOnName() {
            // Returns early only for null; a zero-row grid would fail on the corner lookups below.
            if (_grid == null) {
                return;
            }

            // Only the two corner names are compared, so a grid whose corners are already in order
            // is left alone even if the inner cells are not.
            var upperLeftPositionName = new PositionName(_grid[0][0].Name);
            var lowerRightPositionName = new PositionName(_grid[RowCount - 1][ColCount - 1].Name);

            if (upperLeftPositionName.NameType == PositionName.PositionNameType.LetterNumber) {
                // A larger number in the upper-left corner means the rows run backwards, for
                // example 8 above 1, so the row order is reversed.
                if (upperLeftPositionName.Number > lowerRightPositionName.Number) {
                    SwapLineOrder();
                }

                // Name order is compared ordinal and ignoring case; if the upper-left name sorts
                // after the lower-right one, the columns are reversed.
                if (string.Compare(upperLeftPositionName.Name, lowerRightPositionName.Name, StringComparison.OrdinalIgnoreCase) > 0) {
                    SwapColumnOrder();
                }
            } else {
                // For other name types only single-row or single-column grids are reversed; a
                // reversed two-dimensional grid is left unchanged.
                if (lowerRightPositionName.IsLessOrEqualTo(upperLeftPositionName)) {
                    if (RowCount <= 1) {
                        //Swap only one position
                        SwapColumnOrder();
                    } else if (ColCount <= 1) { //Swap only one position
                        SwapLineOrder();
                    }
                }
            }
        }

        /// <summary>
        /// Helper class used to build a VialsGrid.
        /// An instance is created with the valid layout and then the Grid is populated by successive calls
        /// to NextColumn(), NextRow(), ResetColumn(), ResetRow() and SetCurrentVial().
        /// Once the grid has been populated a call is made to Build() to create the VialsGrid object.
        /// </summary>
        internal class VialsGridBuilder {
            #region members

            /// <summary>
            /// Increase/decrease one column to move in direction of grid loading, can be negative.
            /// </summary>
            private readonly int _stepCol;

            /// <summary>
            /// Decrease/increase one row to move in direction of grid loading, Can be negative
            /// </summary>
            private readonly int _stepRow;

            /// <summary>
            /// Amount of rows to build grid for.
            /// </summary>
            public readonly int RowCount;

            /// <summary>
            /// Amount of columns to build grid for.
            /// </summary>
            public readonly int ColCount;

            /// <summary>
            /// Current selection of column to be loaded into grid.
            /// </summary>
            private int _col;

            /// <summary>
            /// Current selection of row to be loaded into grid.
            /// </summary>
            private int _row;

            /// <summary>
            /// Two-dimensional structure of Vials to be loaded into grid
            /// </summary>
            private readonly Vial[][] _grid;
            #endregion members

            #region properties
            /// <summary>
            /// Gets a two-dimensional structure of Vials created for the grid.
            /// </summary>
            public Vial[][] Grid {
                get { return _grid; }
            }
            #endregion properties
            #region methods

            /// <summary>
            /// Constructor that creates an instance of the grid builder.
            /// </summary>
            /// <param name="fromPos">The initial/from vial position.</param>
            /// <param name="toPos">The end/to vial position.</param>
            /// <param name="deltaX">Will have value 1 if numbering Left -> Right in a well plate. Positive = Column difference from inital Position to end.</param>
            /// <param name="deltaY">Will have value 1 stepping away from Row A&amp;1 in a well plate. This value overrides TR->BL / TL->BR as the direction being used.
            /// instead value 1 means TL->BR. Deltay can only have positive value - Row difference from inital position to end</param>
            internal VialsGridBuilder(PositionName fromPos, PositionName toPos, int deltaX, int deltaY) {
                // Only the sign of each delta is kept, so the step is always -1, 0 or +1 whatever
                // the distance.
                _stepCol = Math.Sign(deltaX);
                _stepRow = Math.Sign(deltaY);
                // Well and Pool positions form a single line: all positions go along the axis that
                // has a non-zero step. If both steps are non-zero, both counts equal the position
                // count.
                if (fromPos.NameType == PositionName.PositionNameType.Number || fromPos.NameType == PositionName.PositionNameType.Letter) {
                    var number = fromPos.NumberOfPositions(toPos);
                    RowCount = 1;
                    ColCount = 1;
                    if (_stepCol != 0) {
                        ColCount = number;
                    }
                    if (_stepRow != 0) {
                        RowCount = number;
                    }
                } else if (fromPos.NameType == PositionName.PositionNameType.LetterNumber) {
                    // Letters map to columns and numbers to rows. For any other name type both
                    // counts stay 0.
                    ColCount = fromPos.NumberOfPositions(toPos, PositionName.PositionDirection.Letter);
                    RowCount = fromPos.NumberOfPositions(toPos, PositionName.PositionDirection.Number);
                }

                _grid = new Vial[RowCount][];
                for (var row = 0; row < RowCount; row++) {
                    _grid[row] = new Vial[ColCount];
                }
                // The cursor starts at the edge the steps move away from, so the first
                // SetCurrentVial lands in the first cell of the loading order.
                ResetColumn();
                ResetRow();
            }

            /// <summary>
            /// Sets current Vial to the Grid.
            /// </summary>
            /// <param name="vial">The vial to be set.</param>
            public void SetCurrentVial(Vial vial) {
                // Throws before writing, so moving past the edge shows up on the next set and not
                // on the move.
                if (_row < 0 || _row >= RowCount) {
                    throw new InvalidOperationException("Row out of range");
                }
                if (_col < 0 || _col >= ColCount) {
                    throw new InvalidOperationException("Column out of range");
                }
                _grid[_row][_col] = vial;
                // The vial is modified as well, so its Row and Column always describe the cell it
                // was placed in.
                vial.Column = _col;
                vial.Row = _row;
            }

            /// <summary>
            /// Move current column to the next position according to increase/decrease.
            /// </summary>
            /// <returns>New position for the column.</returns>
            public int NextColumn() {
                // The cursor is not bounds-checked and can leave the grid; SetCurrentVial rejects
                // it.
                return _col += _stepCol;
            }

            /// <summary>
            /// Move current row to the next position according to increase/decrease.
            /// </summary>
            /// <returns>New position for the row.</returns>
            public int NextRow() {
                return _row += _stepRow;
            }

            /// <summary>
            /// Reset the current column to its starting position.
            /// </summary>
            public void ResetColumn() {
                // A zero step counts as moving forward, starting from index 0.
                if (_stepCol >= 0) {
                    // moving from left to right
                    _col = 0;
                } else {
                    // moving from right to left
                    _col = ColCount - 1;
                }
            }

            /// <summary>
            /// Reset the current row to its starting position.
            /// </summary>
            public void ResetRow() {
                if (_stepRow >= 0) {
                    // moving from top to bottom
                    _row = 0;
                } else {
                    // moving from bottom to top  
                    _row = RowCount - 1;
                }
            }

            /// <summary>
            /// Create a grid of Vial positions.
            /// </summary>
            /// <returns>A constructed grid of vials.</returns>
            public VialsGrid Build() {
                // The builder's array is passed on, not copied, so later SetCurrentVial calls also
                // change the built grid.
                return new VialsGrid(_grid);
            }
            #endregion methods
        }
    }
}
