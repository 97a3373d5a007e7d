/*
 * Adapts the concentration table to the column-calculator interface by forwarding each call to
 * either the table model or the group chooser. Adding a formula column builds a column view model
 * from the formula source, registers the source with the model, then adds the view model to the
 * group chooser and refreshes its column model. Renaming only needs that refresh. Caption checks,
 * the selected target and deletion go to the group chooser, while dependency checks go to the
 * model.
 */
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.Table
{
    internal class ConcentrationCalculatedColumnProvider : IColumnCalculator
    {
        private readonly GroupChooserViewModel _groupChooser;
        private readonly ConcentrationTableModel _model;
        private readonly ICurvePointSourceDisplayNames _displayNames;
        private readonly ColumnsFactory _columnsFactory;

        public ConcentrationCalculatedColumnProvider(GroupChooserViewModel groupChooser, ConcentrationTableModel model,
            ICurvePointSourceDisplayNames displayNames, ColumnsFactory columnsFactory)
        {
            _groupChooser = groupChooser;
            _model = model;
            _displayNames = displayNames;
            _columnsFactory = columnsFactory;
        }

        /// <summary>
        /// The model gets the formula source before the group chooser gets the view model, and the
        /// refresh comes last so the chooser's column model includes the new column.
        /// </summary>
        public void AddCalculatedColumn(object formulaColumn)
        {
            var source = formulaColumn as Evaluation.EvaluationManagement.ColumnCalculator.Models.FormulaPointSource;
            var concentrationColumnViewModel = ConcentrationSourceRootFactory.CreateColumn(_columnsFactory.Create(source), _displayNames);
            _model.AddFormulaColumn(source);
            _groupChooser.AddColumn(concentrationColumnViewModel);
            _groupChooser.UpdateColumnModel();
        }

        public void RenameCalculatedColumn(object formulaColumn)
        {
            // The formula column itself is not read; the new caption is picked up by rebuilding
            // the group chooser's column model.
            _groupChooser.UpdateColumnModel();
        }

        public bool DoColumnCaptionExist(string caption)
        {
            return _groupChooser.DoColumnCaptionExist(caption);
        }

        public object TargetSelected => _groupChooser.TargetSelected;

        /// <summary>
        /// Takes no column argument, so which column is removed is decided inside the group
        /// chooser.
        /// </summary>
        public void DeleteColumn()
        {
            _groupChooser.DeleteColumn();
        }

        public bool OtherColumnsDependOn(object source)
        {
            return _model.OtherColumnsDependOn(source);
        }
    }
}
