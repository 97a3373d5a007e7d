/*
 * Buffers name and purpose edits for each distinct step among the given curves, and writes them
 * back to the step models only when ApplyEdits is called. Each step gets its own StepEntity copy
 * at construction. The cell models read and change that copy through the IChangeStepDataCallback
 * members. Purposes are kept in the buffer as the DAL enum and converted by name to and from the
 * data model enum at each boundary.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using static Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.CycleDataModel;

namespace Solrato.Platform20.Evaluation.VariableEditor.Models
{
    internal sealed class StepsEditModel : IChangeStepDataCallback
    {
        private readonly IVariableEditedCallback _callback;

        private bool _dirty;

        public bool Dirty
        {
            get => _dirty;
            private set
            {
                _dirty = value;
                _callback?.EditPerformed();
            }
        }

        private readonly Dictionary<EditableStepDataModel, StepEntity> _stepEdits = new Dictionary<EditableStepDataModel, StepEntity>();
        private readonly IReadOnlyCollection<StepPurposeDataModelType> _availableStepPurposes;

        public StepsEditModel(IEnumerable<EditableCurveDataModel> curves,
            IReadOnlyCollection<StepPurposeDataModelType> availableStepPurposes,
            IVariableEditedCallback callback)
        {
            _callback = callback;
            _availableStepPurposes = availableStepPurposes;

            // Several curves can share a step. Distinct leaves one buffered entry per step.
            foreach (var step in curves.Select(c => c.Step).Distinct().ToList())
            {
                _stepEdits[step] = new StepEntity
                {
                    Name = step.Name,
                    Purpose = EnumConverter.MapByName<StepPurposeTypeDal>(step.Purpose)
                };
            }
        }

        /// <summary>
        /// Copies every buffered value back, whether or not it changed, and leaves Dirty as it is.
        /// </summary>
        public void ApplyEdits()
        {
            foreach (var step in _stepEdits.Keys)
            {
                var edit = _stepEdits[step];
                step.Name = edit.Name;
                step.Purpose = EnumConverter.MapByName<StepPurposeDataModelType>(edit.Purpose);
            }
        }

        public IReadOnlyCollection<StepPurposeDataModelType> AvailableStepPurposes()
        {
            return _availableStepPurposes;
        }

        StepPurposeDataModelType IChangeStepDataCallback.Purpose(EditableStepDataModel stepModel)
        {
            // A step not buffered at construction throws KeyNotFoundException here and in the
            // other accessors.
            return EnumConverter.MapByName<StepPurposeDataModelType>(_stepEdits[stepModel].Purpose);
        }

        void IChangeStepDataCallback.SetPurpose(EditableStepDataModel step, StepPurposeDataModelType newPurpose)
        {
            // Marks the model dirty even if the purpose is unchanged.
            _stepEdits[step].Purpose = EnumConverter.MapByName<StepPurposeTypeDal>(newPurpose);
            Dirty = true;
        }

        string IChangeStepDataCallback.Name(EditableStepDataModel step)
        {
            return _stepEdits[step].Name;
        }

        void IChangeStepDataCallback.SetName(EditableStepDataModel step, string newName)
        {
            _stepEdits[step].Name = newName;
            Dirty = true;
        }
    }
}
