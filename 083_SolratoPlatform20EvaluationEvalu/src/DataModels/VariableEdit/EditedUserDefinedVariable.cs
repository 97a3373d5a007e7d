/*
 * Presents an EditedUserDefinedVariableData as an IUserDefinedVariable. Nothing is copied at
 * construction: every property reads the wrapped data object when accessed, so the wrapper
 * reflects that object's current state. If the data object is null, every property access throws
 * NullReferenceException.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit
{
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

    internal class EditedUserDefinedVariable : IUserDefinedVariable
    {
        private readonly EditedUserDefinedVariableData _editedUserDefinedVariableData;

        public EditedUserDefinedVariable(EditedUserDefinedVariableData editedUserDefinedVariableData)
        {
            _editedUserDefinedVariableData = editedUserDefinedVariableData;
        }

        public string Key => _editedUserDefinedVariableData.Key;

        public bool IsNumericalValue => _editedUserDefinedVariableData.IsNumericalValue;

        public float? NumericalValue => _editedUserDefinedVariableData.NumericalValue;

        public bool IsTextValue => _editedUserDefinedVariableData.IsTextValue;

        public string TextValue => _editedUserDefinedVariableData.TextValue;

        public bool IsGxPLocked => _editedUserDefinedVariableData.IsGxPLocked;

        public bool IsAddedUserDefinedVariable => _editedUserDefinedVariableData.IsAddedUserDefinedVariable;
    }
}
