using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.CycleRunList
{
    /// <summary>
    /// Cycle run list view column for the purpose (assay step) of a cycle.
    /// </summary>
    public class StepPurposeColumnViewModel : CycleRunListColumnViewModel
    {
        internal StepPurposeColumnViewModel()
            : base("Step purpose")
        {
        }

        public override IDynamicDataGridCellViewModel ValueFor(CycleRowViewModel rowViewModel)
        {
            // Like the cycle number, the purpose is shown once per cycle, on its first channel row.
            if (!rowViewModel.FirstChannel || rowViewModel.AssayStep == null)
                return EmptyCell;

            return new CycleRunListCellViewModel(rowViewModel.AssayStep.Name);
        }
    }
}
