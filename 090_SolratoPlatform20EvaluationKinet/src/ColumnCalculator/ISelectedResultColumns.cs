/*
 * Gives the chosen result table columns; the calculation dialog builds its column-to-view-model
 * map from them.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ResultsTable;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ColumnCalculator
{
    public interface ISelectedResultColumns
    {
        IEnumerable<ResultTableColumnViewModel> Columns { get; }
    }
}
