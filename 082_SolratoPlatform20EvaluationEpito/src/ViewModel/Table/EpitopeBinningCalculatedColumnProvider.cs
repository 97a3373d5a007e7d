/*
 * Connects the column calculator to the epitope binning table. It receives formula columns, turns
 * each one into a column view model, and keeps the table model and the group chooser in step.
 * Calls that read or remove columns go straight to the group chooser: caption checks, the selected
 * target and deletion. Dependency checks go to the table model. The group chooser, table model,
 * unit and visibility provider are objects handed in at construction, so changes made here are
 * seen by everything else holding them.
 */
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Table
{
    internal class EpitopeBinningCalculatedColumnProvider : IColumnCalculator
    {
        private readonly GroupChooserViewModel _groupChooser;
        private readonly EpitopeBinningTableModel _model;
        private readonly string _concentrationUnit;
        private readonly EpitopeBinningHeadingVisibilityProvider _visibilityProvider;
        private readonly ColumnsFactory _columnsFactory;

        public EpitopeBinningCalculatedColumnProvider(GroupChooserViewModel groupChooser, EpitopeBinningTableModel model, string concentrationUnit,
            EpitopeBinningHeadingVisibilityProvider visibilityProvider, ColumnsFactory columnsFactory)
        {
            _groupChooser = groupChooser;
            _model = model;
            _visibilityProvider = visibilityProvider;
            _concentrationUnit = concentrationUnit;
            _columnsFactory = columnsFactory;
        }

        public void AddCalculatedColumn(object formulaColumn)
        {
            // The argument must be a FormulaPointSource; any other type fails this cast before any
            // state is touched.
            var column = (FormulaPointSource)formulaColumn;
            var vm = EpitopeBinningSourceRootFactory.CreateColumn(_columnsFactory.Create(column), _concentrationUnit, _visibilityProvider);
            // The formula is registered with the table model and then the view model is added to
            // the chooser. UpdateColumnModel runs last, after both the table model and the chooser
            // hold the new column.
            _model.AddFormulaColumn(column);
            _groupChooser.AddColumn(vm);
            _groupChooser.UpdateColumnModel();
        }

        public void RenameCalculatedColumn(object formulaColumn)
        {
            _groupChooser.UpdateColumnModel();
        }

        public bool DoColumnCaptionExist(string caption)
        {
            return _groupChooser.DoColumnCaptionExist(caption);
        }

        public object TargetSelected => _groupChooser.TargetSelected;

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
