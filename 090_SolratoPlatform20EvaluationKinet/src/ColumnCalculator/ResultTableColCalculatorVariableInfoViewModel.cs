/*
 * Represents one alias-to-column binding as a button in the calculation dialog. The caption joins
 * the alias and the column name, so alias A on a column named Kd gives "A : Kd". The tooltip is
 * the column description, and clicking reports the alias back through the callback.
 */
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.ViewModels;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ResultsTable;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ColumnCalculator
{
    public class ResultTableColCalculatorVariableInfoViewModel : PropertyChangedNotifier, ICalculationColViewModel
    {
        private readonly ICalculationColViewModelCallback _callback;
        private readonly ResultTableColumnViewModel _columnViewModel;

        public ResultTableColCalculatorVariableInfoViewModel(ResultTableColumnViewModel columnViewModel, ICalculationColViewModelCallback callback, string columnAlias)
        {
            _callback = callback;
            ColumnAlias = columnAlias;
            _columnViewModel = columnViewModel;
        }

        public string ColumnAlias { get; }
        public string Caption
        {
            get { return ColumnAlias + " : " + _columnViewModel.Name; }
        }
        public string ColumnToolTip => _columnViewModel.Description;

        /// <summary>
        /// A new command is built on each read, and its can-execute is always true.
        /// </summary>
        public ICommand ClickedButton => new DelegateCommand(() => { _callback.ColumnSelected(ColumnAlias); }, () => true);
    }
}
