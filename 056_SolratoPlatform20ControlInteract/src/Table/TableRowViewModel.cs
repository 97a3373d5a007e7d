/*
 * Holds one table row: a non-null name and a list of cells copied when the row is built, so a lazy
 * cell sequence is evaluated exactly once.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels.Table
{
    public sealed class TableRowViewModel
    {
        public TableRowViewModel(string name, IEnumerable<object> cells)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            var copiedCells = cells?.ToList();
            Cells = copiedCells ?? throw new ArgumentNullException(nameof(cells));
        }

        public string Name { get; }
        public IEnumerable<object> Cells { get; }
    }
}
