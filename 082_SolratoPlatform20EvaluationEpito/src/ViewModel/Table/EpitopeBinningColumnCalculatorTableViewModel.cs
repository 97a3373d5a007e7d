/*
 * Adds epitope binning behaviour to the shared column calculator table. The selected column is
 * read from the table model, and after a rename both the table and the selected column's headings
 * are refreshed.
 */
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Table
{
    internal class EpitopeBinningColumnCalculatorTableViewModel : ColumnCalculatorTableViewModelBase
    {
        public EpitopeBinningColumnCalculatorTableViewModel(CurvePointSourceDialogModel model, IGxPFeature gxPFeature, IDialogService dialogService, ICurvePointSourceDisplayNames displayNames) : base(model, gxPFeature, dialogService, displayNames)
        {
        }

        protected override FormulaPointSource GetTarget()
        {
            // Yields null when there is no table model, when no column is selected, or when the
            // selected column's source is not a FormulaPointSource.
            return SelectedColumn()?.Model.Source as FormulaPointSource;
        }

        private EpitopeBinningColumnViewModel SelectedColumn()
        {
            return (EpitopeBinningColumnViewModel)TableModel?.TargetSelected;
        }

        protected override void ShowRenameDialog()
        {
            var source = GetTarget();
            if (source == null)
            {
                return;
            }

            using (var model = new RenameCalculationDialogViewModel(source, TableModel))
            {
                DialogService.ShowModalDialog(model);
                // Runs after the modal dialog has closed. The selected column is then fetched
                // again and all its properties are raised, so headings recomputed from the renamed
                // source show up.
                TableModel?.RenameCalculatedColumn(source);

                var column = SelectedColumn();
                if (column == null)
                {
                    return;
                }

                column.UpdateAllProperties();
            }
        }
    }
}
