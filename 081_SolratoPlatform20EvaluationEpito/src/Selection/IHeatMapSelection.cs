/*
 * Declares heat map selection operations. Callers can select a rectangle, either keeping or
 * clearing the prior selection, select every self-vs-self cell, or deselect everything. The
 * resulting selected areas can then be read back as BinShapes.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Algorithms;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Selection
{
    public interface IHeatMapSelection
    {
        void ClearAndSelectInHeatMap(SelectionRectangle area);
        void SelectInHeatMap(SelectionRectangle area);
        void SelectAllSelfVsSelf();
        void SelectAllSelfVsSelfAndClearCurrentSelection();
        void DeselectAll();
        IEnumerable<BinShapes> SelectedHeatMapAreas { get; }
    }
}
