/*
 * Queries position rows by type and inject number, either on this command data's own PositionRows
 * or across the rows of every child command data. The child queries share
 * ChildPositionRowsMatching, which is lazy, so each call enumerates the child lists again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public partial class CommandCycleData
    {
        private IEnumerable<ICommandPositionRow> ChildPositionRowsMatching(PositionRowType type, int injectNumber)
        {
            return ChildCommandCycleDataList.SelectMany(c => c.PositionRows)
                .Where(r => r.PositionRowType == type && r.InjectNumber == injectNumber);
        }

        /// <summary>
        /// Throws when no child command has a row of that type and inject number.
        /// </summary>
        public ICommandPositionRow GetFirstChildCommandPositionRow(PositionRowType type, int injectNumber)
        {
            return ChildPositionRowsMatching(type, injectNumber).First();
        }

        public ICommandPositionRow TryGetFirstRowOfInjectAndType(int inject, PositionRowType type)
        {
            // This is the only query here that tolerates a null PositionRows. It then returns
            // null, as it also does when no row matches.
            return PositionRows?.FirstOrDefault(r => r.PositionRowType == type && r.InjectNumber == inject);
        }

        public IEnumerable<ICommandPositionRow> GetAllPositionRowsFromInjection(int injectNumber)
        {
            return PositionRows.Where(r => r.InjectNumber == injectNumber);
        }

        /// <summary>
        /// Rows are visited in child order, then in row order within each child.
        /// </summary>
        public void RunForEachChildPositionRowMatching(PositionRowType type, int injectNumber, Action<ICommandPositionRow> action)
        {
            foreach (var row in ChildPositionRowsMatching(type, injectNumber))
            {
                action(row);
            }
        }
    }
}
