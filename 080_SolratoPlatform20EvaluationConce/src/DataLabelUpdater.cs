/*
 * Forwards table column changes to the plots: when the table reports that columns changed, it
 * calls ColumnsChanged on the owning ConcentrationViewModel's plots view model, which is looked up
 * at call time.
 */
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.Table;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    internal class DataLabelUpdater : IConcentrationTableViewModelCallback
    {
        private readonly ConcentrationViewModel _concentrationViewModel;

        public DataLabelUpdater(ConcentrationViewModel concentrationViewModel)
        {
            _concentrationViewModel = concentrationViewModel;
        }

        public void ColumnsChanged()
        {
            _concentrationViewModel.DashboardPlotsViewModel.ColumnsChanged();
        }
    }
}
