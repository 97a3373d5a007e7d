/*
 * Exposes a run's concentration unit for editing, reading it from and writing it directly to the
 * model. The lock flags are passed through from the GxP feature on every read.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.VariableEditor.Models;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    public class EditRunConcentrationViewModel : PropertyChangedNotifier
    {
        private readonly EditRunConcentrationModel _model;
        private readonly IGxPFeature _gxPFeature;

        public string RunNumber => _model.RunNumber;

        public bool IsLocked => _gxPFeature.IsLocked;
        public bool IsLockable => _gxPFeature.IsLockable;

        public ConcentrationUnitDataModelType SelectedConcentrationUnit
        {
            get => _model.UnitType;
            set
            {
                // Assigning the current value does nothing, so the property change is raised only
                // on a real change.
                if (_model.UnitType == value)
                {
                    return;
                }

                _model.UnitType = value;
                RaisePropertyChanged(() => SelectedConcentrationUnit);
            }
        }

        public EditRunConcentrationViewModel(EditRunConcentrationModel model, IGxPFeature gxPFeature)
        {
            _model = model;
            _gxPFeature = gxPFeature;
        }
    }
}
