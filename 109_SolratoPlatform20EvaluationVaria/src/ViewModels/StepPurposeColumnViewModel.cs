/*
 * Supplies the step purpose column of the variable editor and serves as the change callback for
 * the editable cells it creates. Each editable cell is kept in a list, so a purpose change
 * reported by one cell is passed to all of them. Each cell then decides for itself whether the
 * reported run and step are its own.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.VariableEditor.Models;
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    public class StepPurposeColumnViewModel : VariableTableColumnViewModel, IStepChangedCellback
    {
        private readonly IChangeStepDataCallback _stepModel;
        private readonly IGxPFeature _gxPFeature;
        private readonly List<StepPurposeCellViewModel> _cells = [];

        public StepPurposeColumnViewModel(IChangeStepDataCallback stepModel, IGxPFeature gxPFeature) : base(null,
            ColumnNameProvider.ColumnName(CommonColumnType.AnalysisStepPurpose))
        {
            _stepModel = stepModel;
            _gxPFeature = gxPFeature;
        }

        protected override IVariableEditorCellViewModel CreateViewModel(VariableEditorRowViewModel curve)
        {
            // When the GxP feature is locked, the row gets a read-only cell that shows the purpose
            // as text, and that cell is not added to the list.
            if (_gxPFeature.IsLocked)
            {
                return new GxPLockedCellViewModel(_stepModel.Purpose(curve.Model.Step).ToString(), false);
            }

            var model = new StepPurposeCellViewModel(new StepPurposeCellModel(_stepModel,
                curve.Model.Step, curve.RunId), this);
            _cells.Add(model);

            return model;
        }

        void IStepChangedCellback.StepChanged(Guid run, Evaluation.EvaluationManagement.DataModels.IStepDataModel step)
        {
            foreach (var cell in _cells)
            {
                cell.StepChanged(run, step);
            }
        }
    }
}
