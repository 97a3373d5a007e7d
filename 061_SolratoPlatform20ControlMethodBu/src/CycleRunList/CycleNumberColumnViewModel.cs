/*
 * Supplies the "Cycle" column of the cycle run list. It shows the row's cycle number as a numeric
 * cell only on the first-channel row of each cycle, so the other channels of that cycle show
 * blank.
 */
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.CycleRunList
{
    /// <summary>
    /// Cycle run list view columm for cycle#.
    /// </summary>
    public class CycleNumberColumnViewModel : CycleRunListColumnViewModel
    {
        internal CycleNumberColumnViewModel()
            : base("Cycle")
        {
        }

        public override IDynamicDataGridCellViewModel ValueFor(CycleRowViewModel rowViewModel)
        {
            if (!rowViewModel.FirstChannel)
                return EmptyCell;

            return new CycleRunListCellViewModel(rowViewModel.CycleNumber);
        }
    }
}
