/*
 * Splits imported table rows into cycles, each a group of rows handled together. If any selection
 * column is a position column, rows are keyed by plate (the plate-ID cell, a bottle marker or an
 * "any" marker). Within each plate they are grouped by position row, and each position row is cut
 * into cycles by taking the i-th row of every distinct position. Plates that are not 96-plates are
 * processed in a left half and then a right half. Without a position column, rows are dealt out in
 * order, one slot per channel selection, and unused channels are padded with blank rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport
{
    public static class CycleRowExtractor
    {
        #region Constants

        /// <summary>
        /// Sentinel plate keys produced by SynteticPlateName and GroupByPlate; the surrounding
        /// carriage return and newline make them differ from the bare words " any" and " bottle".
        /// </summary>
        private const string AnyPlateId = "\r" + " any" + "\n";
        private const string BottlePlateId = "\r" + " bottle" + "\n";

        #endregion Constants

        #region Methods

        /// <summary>
        /// Throws ArgumentNullException for a null row, column or mapping list; channelSelections
        /// is only read on the path without a position column.
        /// </summary>
        public static IEnumerable<ICycleRows> RowsByCycle(List<TableDataRow> allRows, List<SelectionColumn> columns, List<PlateMapping> plateMappings, List<ChannelSelection> channelSelections)
        {
            if (allRows == null)
            {
                throw new ArgumentNullException(nameof(allRows));
            }

            if (columns == null)
            {
                throw new ArgumentNullException(nameof(columns));
            }

            if (plateMappings == null)
            {
                throw new ArgumentNullException(nameof(plateMappings));
            }

            bool hasColumnWithPosition = columns.Any(c => c.IsPositionColumn);
            return hasColumnWithPosition ? CollectWithPositions(allRows, columns, plateMappings) : CollectWithoutPositions(allRows, channelSelections);
        }

        private static IEnumerable<ICycleRows> CollectWithPositions(List<TableDataRow> allRows, List<SelectionColumn> columns, List<PlateMapping> plateMappings)
        {
            int positionColumnIndex;
            List<ICycleRows> rows = new List<ICycleRows>();
            // Both indexes come back as -1 when absent; the plate index is also -1 when no
            // plate-ID column shares the position column's Command.
            GetPositonIndexes(columns, out int plateColumnIndex, out positionColumnIndex);
            IEnumerable<IGrouping<string, TableDataRow>> byPlate = GroupByPlate(allRows, plateColumnIndex, positionColumnIndex);
            foreach (IGrouping<string, TableDataRow> plateRow in byPlate.ToList()) //Copy list to not have enumeration problem when adding items while iterating
            {
                // Rows keyed as bottles keep only those whose parsed position is a bottle, and all
                // of them form one pass.
                if (plateRow.Key == BottlePlateId)
                {
                    IEnumerable<IGrouping<int, CycleRow>> positionRows = FindPositions(plateRow, positionColumnIndex, (r) => IsBottlePosition(r.Cells, positionColumnIndex));
                    rows.AddRange(CreateCycleRows(positionRows, plateMappings, positionColumnIndex));
                }
                else
                {
                    // Picks the mapping: the only one, or the first one for the "any" key,
                    // otherwise the single mapping whose TableName matches the key ignoring case.
                    // Single throws if no mapping or more than one mapping matches.
                    if ((plateMappings.Count == 1 || plateRow.Key == AnyPlateId ? plateMappings[0] : plateMappings.Single(p => p.TableName.Equals(plateRow.Key, StringComparison.CurrentCultureIgnoreCase))).Is96Plate)
                    {
                        IEnumerable<IGrouping<int, CycleRow>> positionRows = FindPositions(plateRow, positionColumnIndex, (r) => true);
                        rows.AddRange(CreateCycleRows(positionRows, plateMappings, positionColumnIndex));
                    }
                    else
                    {
                        // Left cycles are added before right cycles, so for a given plate all
                        // left-half cycles precede the right-half ones.
                        IEnumerable<IGrouping<int, CycleRow>> leftPositionRows = FindPositions(plateRow, positionColumnIndex, (r) => IsLeftPosition(r.Cells, positionColumnIndex));
                        rows.AddRange(CreateCycleRows(leftPositionRows, plateMappings, positionColumnIndex));
                        IEnumerable<IGrouping<int, CycleRow>> rightPositionRows = FindPositions(plateRow, positionColumnIndex, (r) => IsRightPosition(r.Cells, positionColumnIndex));
                        rows.AddRange(CreateCycleRows(rightPositionRows, plateMappings, positionColumnIndex));
                    }
                }
            }
            // Reordering needs plate cells to match against, so without a plate column the
            // plate-by-plate order is returned as built.
            return plateColumnIndex == -1 ? rows : SortMultiplePlateCyclesToEnteredOrder(rows, allRows, plateColumnIndex);
        }

        /// <summary>
        /// Walks the input rows in order and, for each row whose plate cell is not yet in an
        /// already picked group, appends the first PositionedCycleRows whose rows contain that
        /// cell, adding each group only once. The result holds only groups found this way, in the
        /// order their first matching row appears. Only PositionedCycleRows items are considered.
        /// </summary>
        private static List<ICycleRows> SortMultiplePlateCyclesToEnteredOrder(IEnumerable<ICycleRows> cycleRows, IEnumerable<TableDataRow> allRows, int plateColumnIndex)
        {
            List<PositionedCycleRows> sorted = new List<PositionedCycleRows>();
            List<ICycleRows> result = new List<ICycleRows>();
            List<PositionedCycleRows> cycleRowsList = cycleRows.OfType<PositionedCycleRows>().ToList();

            foreach (TableDataRow tableDataRow in allRows)
            {
                if (!sorted.Any(pcr => pcr.Rows.Any(r => r.Row.Contains(tableDataRow.Cells[plateColumnIndex]))))
                {
                    PositionedCycleRows found = cycleRowsList.FirstOrDefault(pcr => pcr.Rows.Any(row => row.Row.Contains(tableDataRow.Cells[plateColumnIndex])));
                    if (found != null)
                    {
                        if (!result.Contains(found))
                        {
                            result.Add(found);
                        }

                        sorted.Add(found);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The returned indexes are positions in columnsList and are used directly as cell indexes
        /// into each row's Cells.
        /// </summary>
        internal static void GetPositonIndexes(IList<SelectionColumn> columnsList, out int plateColumnIndex, out int positionColumnIndex)
        {
            plateColumnIndex = -1;
            positionColumnIndex = -1;

            SelectionColumn positionColumn = columnsList.FirstOrDefault(x => x.IsPositionColumn);

            if (positionColumn != null)
            {
                positionColumnIndex = columnsList.IndexOf(positionColumn);
                SelectionColumn plateColumn = columnsList.FirstOrDefault(c => c.IsPlateIdColumn && c.Command == positionColumn.Command);
                if (plateColumn != null)
                {
                    plateColumnIndex = columnsList.IndexOf(plateColumn);
                }
            }
        }

        /// <summary>
        /// Filters the plate's rows, wraps each one's cells in a CycleRow and groups by the
        /// position's Row number. Groups keep the order in which their keys first appear.
        /// </summary>
        private static IEnumerable<IGrouping<int, CycleRow>> FindPositions(IEnumerable<TableDataRow> plateRow, int positionIndex, Func<TableDataRow, bool> predicate)
        {
            return plateRow.Where(predicate)
                                    .Select(r => new CycleRow(r.Cells))
                                    .GroupBy(r => r.Position(positionIndex).Row);
        }

        private static bool IsBottlePosition(IReadOnlyList<TableDataCell> r, int positionIndex)
        {
            return r[positionIndex].PlatePosition.IsBottle;
        }

        private static bool IsLeftPosition(IReadOnlyList<TableDataCell> r, int positionIndex)
        {
            // A left position is anything that is not a right position, so every row lands in
            // exactly one of the two halves.
            return !r[positionIndex].PlatePosition.IsRightPosition(false);
        }

        private static bool IsRightPosition(IReadOnlyList<TableDataCell> r, int positionIndex)
        {
            return r[positionIndex].PlatePosition.IsRightPosition(false);
        }

        /// <summary>
        /// For each position-row group, rows are grouped by exact position, and cycle i takes the
        /// i-th row of every position that has one. For example, A1 with 3 rows and A2 with 2 rows
        /// gives max 3 and cycles [A1#0, A2#0], [A1#1, A2#1] and [A1#2].
        /// </summary>
        private static IEnumerable<ICycleRows> CreateCycleRows(IEnumerable<IGrouping<int, CycleRow>> rows, List<PlateMapping> plateMappings, int positionColumnIndex)
        {
            List<ICycleRows> result = new List<ICycleRows>();
            foreach (IGrouping<int, CycleRow> row in rows.ToList())
            {
                List<IGrouping<ImportedVialPosition, CycleRow>> sortedPositions = row.GroupBy(r => r.Position(positionColumnIndex)).ToList();
                List<PositionedCycleRows> rowList = new List<PositionedCycleRows>();
                int max = sortedPositions.Max(g => g.Count());
                for (int i = 0; i < max; i++)
                {
                    // Copy of the loop counter for the lambda; ToList runs the query within the
                    // same iteration.
                    int index = i;
                    List<CycleRow> currentRows = sortedPositions.Select(r => r.Skip(index).FirstOrDefault()).Where(r => r != null).ToList();
                    rowList.Add(new PositionedCycleRows(currentRows.ToList(), plateMappings));
                }
                result.AddRange(rowList);
            }

            return result;
        }

        /// <summary>
        /// Computes the grouping key: the plate cell when there is no position column; the bottle
        /// key when the position cell names a reagent bottle; otherwise the plate cell, or the
        /// "any" key when there is no plate column.
        /// </summary>
        private static string SynteticPlateName(IReadOnlyList<TableDataCell> cells, int plateColumnIndex, int positionColumnIndex)
        {
            if (positionColumnIndex == -1 && plateColumnIndex != -1)
            {
                return cells[plateColumnIndex].Value;
            }

            if (positionColumnIndex != -1 && PositionParser.IsReagentBottleName(cells[positionColumnIndex].Value))
            {
                return BottlePlateId;
            }

            return plateColumnIndex != -1 ? cells[plateColumnIndex].Value : AnyPlateId;
        }

        private static IEnumerable<IGrouping<string, TableDataRow>> GroupByPlate(IEnumerable<TableDataRow> allRows, int plateColumnIndex, int positionColumnIndex)
        {
            // With neither column, every row goes into one group under the "any" key.
            if (plateColumnIndex == -1 && positionColumnIndex == -1)
            {
                IEnumerable<IGrouping<string, TableDataRow>> plates = allRows.GroupBy(r => AnyPlateId);
                return plates;
            }
            else
            {
                // Each row is keyed by SynteticPlateName, so bottle rows from any plate fall into
                // one bottle group.
                IEnumerable<IGrouping<string, TableDataRow>> platesPrTablename = allRows.GroupBy(r => SynteticPlateName(r.Cells, plateColumnIndex, positionColumnIndex));

                List<IGrouping<string, TableDataRow>> result = new List<IGrouping<string, TableDataRow>>();
                // Materialises the groups into a list in order of first appearance, once per key.
                foreach (IGrouping<string, TableDataRow> plateName in platesPrTablename)
                {
                    if (result.All(x => x.Key != plateName.Key))
                    {
                        result.Add(plateName);
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Each cycle holds one row per channel selection, in selection order. A used channel takes
        /// the next input row; an unused one gets a blank row with as many cells as the first input
        /// row. With [used, unused, used] and 5 rows the cycles are (r0, blank, r1), (r2, blank,
        /// r3) and (r4, blank, blank).
        /// </summary>
        private static IEnumerable<CycleRows> CollectWithoutPositions(IList<TableDataRow> allRows, IReadOnlyCollection<ChannelSelection> channelSelections)
        {
            List<CycleRows> result = new List<CycleRows>();
            int allRowsCount = allRows.Count;
            int numberOfTabledataColumns = 0;
            int rowIndex = 0;
            int numberOfRowsToFindForEachCycle = channelSelections.Count(c => c.IsChannelUsed);

            // With no used channel no row could ever be consumed and the loop would never advance,
            // so an empty result is returned.
            if (numberOfRowsToFindForEachCycle == 0)
            {
                return result;
            }

            if (allRowsCount > 0)
            {
                numberOfTabledataColumns = allRows.First().Cells.Count;
            }

            while (rowIndex < allRowsCount)
            {
                // The last cycle may find fewer rows than the number of used channels; its
                // remaining used slots also get blank rows because rowIndex reaches
                // lastFindableRowIndex.
                int rowsToFindForCurrentLoop = Math.Min(numberOfRowsToFindForEachCycle, allRowsCount - rowIndex);
                List<TableDataRow> tableDataRows = new List<TableDataRow>();
                int lastFindableRowIndex = rowIndex + rowsToFindForCurrentLoop;
                foreach (ChannelSelection sel in channelSelections)
                {
                    if (sel.IsChannelUsed && rowIndex < lastFindableRowIndex)
                    {
                        tableDataRows.Add(allRows[rowIndex]);
                        rowIndex++;
                    }
                    else
                    {
                        tableDataRows.Add(new TableDataRow(CreateUnusedTabledataCellList(numberOfTabledataColumns)));
                    }
                }

                result.Add(new CycleRows(tableDataRows));
            }

            return result;
        }

        private static List<TableDataCell> CreateUnusedTabledataCellList(int numberOfCells)
        {
            List<TableDataCell> result = new List<TableDataCell>();
            for (int i = 0; i < numberOfCells; i++)
            {
                // Blank cells carry empty text and BaseCommand.MaxTextLength.
                result.Add(new TableDataCell(string.Empty, BaseCommand.MaxTextLength));
            }

            return result;
        }

        #endregion Methods
    }

    /// <summary>
    /// Wraps one table row's cells; the constructor stores the given list reference itself.
    /// </summary>
    public class CycleRow
    {
        #region Fields

        internal readonly IReadOnlyList<TableDataCell> Row;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Returns the position parsed from the cell in the given column; FindPositions and
        /// CreateCycleRows use it as their grouping key.
        /// </summary>
        public ImportedVialPosition Position(int columnIndex)
        {
            return Row[columnIndex].PlatePosition;
        }

        #endregion Methods

        #region Constructors

        public CycleRow(IReadOnlyList<TableDataCell> row)
        {
            this.Row = row;
        }

        #endregion Constructors

        #region Properties

        public TableDataCell this[int columnIndex] => this.Row[columnIndex];

        #endregion Properties
    }
}
