/*
 * Presents one column of a curve point source as a selectable entry: Caption joins the alias with
 * the variable description from the display names, ColumnToolTip comes from the same lookup, and
 * the command reports the alias back through the callback. Caption and tooltip are recomputed on
 * every read.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.ViewModels
{
    public class CalculationColViewModel : PropertyChangedNotifier, ICalculationColViewModel
    {
        private readonly ICurvePointSourceDisplayNames _displayNames;
        private readonly ICalculationColViewModelCallback _callback;

        internal CalculationColViewModel(ICurvePointSource column, string columnAlias, ICurvePointSourceDisplayNames displayNames, ICalculationColViewModelCallback callback)
        {
            Column = column;
            ColumnAlias = columnAlias;
            _displayNames = displayNames;
            _callback = callback;
        }

        private ICurvePointSource Column { get; }
        public string ColumnAlias { get; }
        public string Caption => ColumnAlias + " : " + this._displayNames.FindVariableDescription(Column);
        public string ColumnToolTip => this._displayNames.FindColumnHeadingToolTip(Column);
        /// <summary>
        /// Each read builds a new DelegateCommand, and executing it hands the callback only the
        /// alias string, not the column.
        /// </summary>
        public ICommand ClickedButton => new DelegateCommand(() =>
        {
            this._callback.ColumnSelected(ColumnAlias);
        }, () => true);

        public override string ToString() => ColumnAlias;
    }
}
