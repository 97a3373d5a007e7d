/*
 * Wraps one concentration unit for display in a selector. DisplayName is recomputed from the unit
 * on every read, and the unit is fixed after construction.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    public class ConcentrationUnitViewModel : PropertyChangedNotifier
    {
        public string DisplayName => Unit.ToStringForDisplay();
        public ConcentrationUnitDataModelType Unit { get; private set; }

        public ConcentrationUnitViewModel(ConcentrationUnitDataModelType unit)
        {
            Unit = unit;
        }
    }
}
