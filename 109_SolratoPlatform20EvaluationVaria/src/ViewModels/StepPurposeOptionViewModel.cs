/*
 * Wraps one step purpose value so it can be listed and selected in a cell, and shows it through
 * its display name.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    public class StepPurposeOptionViewModel : PropertyChangedNotifier
    {
        public CycleDataModel.StepPurposeDataModelType StepPurposeDataModelType { get; }

        public StepPurposeOptionViewModel(CycleDataModel.StepPurposeDataModelType stepPurposeDataModelType)
        {
            StepPurposeDataModelType = stepPurposeDataModelType;
        }

        public override string ToString()
        {
            return EnumDisplayNames.ToDisplayName(StepPurposeDataModelType);
        }

        /// <summary>
        /// Two options are equal when their purpose values are equal, so the new options built on
        /// each read of the cell's selection and choices still match one another. The hash code
        /// follows the same value.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as StepPurposeOptionViewModel;
            return other != null && Equals(StepPurposeDataModelType, other.StepPurposeDataModelType);
        }

        public override int GetHashCode()
        {
            return StepPurposeDataModelType.GetHashCode();
        }
    }
}
