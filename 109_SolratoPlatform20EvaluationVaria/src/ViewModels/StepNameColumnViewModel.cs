/*
 * A table column for analysis step names. It produces read-only cells while the GxP feature is
 * locked, and otherwise editable StepNameCellViewModels. The column records each editable cell and
 * serves as their IStepChangedCellback, sending every step change back to all of them.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.VariableEditor.Models;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    public class StepNameColumnViewModel : VariableTableColumnViewModel, IStepChangedCellback
    {
        private readonly IChangeStepDataCallback _stepModel;
        private readonly IGxPFeature _gxPFeature;
        private readonly List<StepNameCellViewModel> _cells = new List<StepNameCellViewModel>();

        public StepNameColumnViewModel(IChangeStepDataCallback model, IGxPFeature gxPFeature) : 
            base(null, ColumnNameProvider.ColumnName(CommonColumnType.AnalysisStepName))
        {
            _stepModel = model;
            _gxPFeature = gxPFeature;
        }

        protected override IVariableEditorCellViewModel CreateViewModel(VariableEditorRowViewModel curve)
        {
            // The lock is checked only when a cell is created, so existing cells do not switch if
            // the lock state changes later.
            if (_gxPFeature.IsLocked)
            {
                // Locked cells are not recorded, so step changes do not refresh them.
                return new GxPLockedCellViewModel(_stepModel.Name(curve.Model.Step), false);
            }

            var cell = new StepNameCellViewModel(new StepNameCellModel(_stepModel, curve.Model.Step, curve.RunId), this);
            _cells.Add(cell);
            return cell;
        }
        
        /// <summary>
        /// Implemented explicitly, so it can only be called through the interface; each recorded
        /// cell filters on run and step.
        /// </summary>
        void IStepChangedCellback.StepChanged(Guid run, IStepDataModel step)
        {
            foreach (var cell in _cells)
            {
                cell.StepChanged(run, step);
            }
        }
    }
}
