/*
 * Tracks user edits to one injection's variables while keeping the original values for comparison
 * and undo. Each fixed field is held in an EditedInjectionData that returns the edited value once
 * set and the original otherwise. User defined variables live in a list of
 * EditedUserDefinedVariableData that follows the same rule. Persisted edit entities are replayed
 * through Apply, which routes each one by its edit type, and Reset drops all edits, including
 * variables added by the user.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;

public class InjectionEdits
    {
        public EditedInjectionData<string> Solution { get; }
        public EditedInjectionData<string> MixSolution { get; }
        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "Nullable is easy to understand.")]
        public EditedInjectionData<float?> Concentration { get; }
        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "Nullable is easy to understand.")]
        public EditedInjectionData<float?> MolecularWeight { get; }
        public EditedInjectionData<ControlDataModelType> ControlType { get; }

        /// <summary>
        /// Snapshot of the user defined variable list as passed in. Reset rebuilds the edited list
        /// from it, which is how added variables are removed again.
        /// </summary>
        private IList<EditedUserDefinedVariableData> OriginalUserDefinedVariableDataList { get; }
        public IList<EditedUserDefinedVariableData> EditedUserDefinedVariableDataList { get; private set; }

        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "Nullable is easy to understand.")]
        public EditedInjectionData<float?> Dilution { get; }

        public InjectionEdits(InjectDataDataModel original, IList<EditedUserDefinedVariableData> editedUserDefinedVariableData)
        {
            Solution = new EditedInjectionData<string>(original.Solution);
            MixSolution = new EditedInjectionData<string>(original.MixSolution);
            Concentration = new EditedInjectionData<float?>(original.Concentration);
            MolecularWeight = new EditedInjectionData<float?>(original.MolecularWeight);
            ControlType = new EditedInjectionData<ControlDataModelType>(original.ControlType);
            // Both lists are separate copies of the argument, so adding to the edited list changes
            // neither the caller's list nor the original snapshot. The element objects themselves
            // are shared between them.
            OriginalUserDefinedVariableDataList =
                new List<EditedUserDefinedVariableData>(editedUserDefinedVariableData);
            EditedUserDefinedVariableDataList =
                new List<EditedUserDefinedVariableData>(editedUserDefinedVariableData);
            Dilution = new EditedInjectionData<float?>(original.Dilution);
        }

        public void Apply(InjectionEditEntity editedInjectionEditEntity)
        {
            if (editedInjectionEditEntity == null)
            {
                throw new ArgumentNullException("editedInjectionEditEntity");
            }

            // Edits are applied in the entity's order, so when two edits target the same field the
            // later one wins.
            foreach (var injectionDataEditEntity in editedInjectionEditEntity.InjectionDataEditEntities)
            {
                Apply(injectionDataEditEntity);
            }
        }

        public void Apply(InjectionDataEditEntity editedInjectionEditEntity)
        {
            if (editedInjectionEditEntity == null)
            {
                throw new ArgumentNullException("editedInjectionEditEntity");
            }

            // Each case reads TextValue, NumericValue or IntegerValue from the entity according to
            // the edit type, and the entity's other values are ignored.
            switch (editedInjectionEditEntity.VariableEditType)
            {
                case VariableEditType.Solution:
                    Solution.Value = editedInjectionEditEntity.TextValue;
                    break;

                case VariableEditType.MixSolution:
                    MixSolution.Value = editedInjectionEditEntity.TextValue;
                    break;

                case VariableEditType.Concentration:
                    Concentration.Value = editedInjectionEditEntity.NumericValue;
                    break;

                case VariableEditType.MolecularWeight:
                    MolecularWeight.Value = editedInjectionEditEntity.NumericValue;
                    break;

                case VariableEditType.UserDefined:
                    // UserVariableIndex addresses the edited list by position, and an index
                    // outside the list throws.
                    var editedUserDefinedVariableData = EditedUserDefinedVariableDataList[editedInjectionEditEntity.UserVariableIndex];
                    // The variable's own type decides which entity value is taken: NumericValue
                    // for numeric variables, TextValue otherwise.
                    if (editedUserDefinedVariableData.IsNumericalValue)
                    {
                        editedUserDefinedVariableData.NumericalValue = editedInjectionEditEntity.NumericValue;
                    }
                    else
                    {
                        editedUserDefinedVariableData.TextValue = editedInjectionEditEntity.TextValue;
                    }
                    break;

                case VariableEditType.AddedUserDefined:
                    // If a variable with the same key is already in the list, the edit does
                    // nothing, so replaying the same added variable twice creates only one entry.
                    if (EditedUserDefinedVariableDataList.Any(v => v.Key.Equals(editedInjectionEditEntity.VariableName)))
                    {
#pragma warning disable S2583 // Conditionally executed code should be reachable
                        break;
#pragma warning restore S2583 // Conditionally executed code should be reachable
                    }
                    bool isUserDefinedVariableNumericValue = editedInjectionEditEntity.IsNumeric;
                    // The new variable's type comes from the entity's IsNumeric flag, Float when
                    // true and String otherwise, and the variable is flagged as user added.
                    var editedVariableData = new EditedUserDefinedVariableData(UserDefinedVariable.CreateAddedUserDefinedVariable(
                            editedInjectionEditEntity.VariableName,
                            isUserDefinedVariableNumericValue ? UserDefinedVariableType.Float : UserDefinedVariableType.String),
                        true);
                    if (editedVariableData.IsNumericalValue)
                    {
                        editedVariableData.NumericalValue = editedInjectionEditEntity.NumericValue;
                    }
                    else
                    {
                        editedVariableData.TextValue = editedInjectionEditEntity.TextValue;
                    }
                    EditedUserDefinedVariableDataList.Add(editedVariableData);
                    break;

                case VariableEditType.ControlType:
                    // The stored integer is cast directly to ControlDataModelType.
                    ControlType.Value = (ControlDataModelType)editedInjectionEditEntity.IntegerValue;
                    break;
                case VariableEditType.Dilution:
                    Dilution.Value = editedInjectionEditEntity.NumericValue;
                    break;

                default:
                    throw new ArgumentException(
                        "unknown type in entity " +
                        editedInjectionEditEntity.VariableEditType.ToString(),
                        "editedInjectionEditEntity");
            }
        }

        /// <summary>
        /// Adds a placeholder AddedUserDefined edit with a null number and empty text to the given
        /// list. If any entry in that list already has this variable name, the list is left as it
        /// is.
        /// </summary>
        public static void CreateEmptyUserDefinedVariable(string variableName, bool isNumeric, List<InjectionDataEditEntity> injectionDataEditEntities)
        {
            if (injectionDataEditEntities.Any(e => e.VariableName.Equals(variableName)))
            {
                return;
            }
            injectionDataEditEntities.Add(new InjectionDataEditEntity
            {
                VariableName = variableName,
                VariableEditType = VariableEditType.AddedUserDefined,
                IsNumeric = isNumeric,
                NumericValue = null,
                TextValue = string.Empty
            });
        }

        /// <summary>
        /// Returns the value a field had before editing, boxed as object. Added variables have no
        /// original, so their case returns null.
        /// </summary>
        public object OriginalValue(VariableEditType variableType, IUserDefinedVariable userDefinedVariable)
        {
            switch (variableType)
            {
                case VariableEditType.Solution:
                    return Solution.OriginalValue;

                case VariableEditType.MixSolution:
                    return MixSolution.OriginalValue;

                case VariableEditType.Concentration:
                    return Concentration.OriginalValue;

                case VariableEditType.MolecularWeight:
                    return MolecularWeight.OriginalValue;

                case VariableEditType.UserDefined:
                    // First throws if no edited variable has the argument's key. Whether the
                    // numeric or the text original is returned is decided by the argument's
                    // IsNumericalValue, not by the stored entry.
                    var editedUserDefinedVariableData =
                        EditedUserDefinedVariableDataList.First(m => m.Key.Equals(userDefinedVariable.Key));
                    if (userDefinedVariable.IsNumericalValue)
                    {
                        return editedUserDefinedVariableData.NumericalOriginalValue;
                    }
                    return editedUserDefinedVariableData.TextOriginalValue;

                case VariableEditType.AddedUserDefined:
                    return null;

                case VariableEditType.ControlType:
                    return ControlType.OriginalValue;

                case VariableEditType.Dilution:
                    return Dilution.OriginalValue;

                default:
                    throw new ArgumentException("Unknown type " +
                        variableType.ToString(),
                        "variableType");
            }
        }

        public void Reset()
        {
            Solution.Reset();
            MixSolution.Reset();
            Concentration.Reset();
            MolecularWeight.Reset();
            ControlType.Reset();
            Dilution.Reset();
            // Replacing the list discards variables added since construction. Each remaining
            // entry's edited flag is then cleared, so it reports its original values again.
            EditedUserDefinedVariableDataList =
                new List<EditedUserDefinedVariableData>(OriginalUserDefinedVariableDataList);
            foreach (var userDefinedEdit in EditedUserDefinedVariableDataList)
            {
                userDefinedEdit.Reset();
            }
        }
    }

    /// <summary>
    /// Holds one original value and an optional edited value, and IsEdited switches which of the
    /// two Value returns.
    /// </summary>
    public class EditedInjectionData<T>
    {
        private readonly T _originalValue;
        private T _value;
        public bool IsEdited { get; private set; }

        public EditedInjectionData(T originalValue)
        {
            _originalValue = originalValue;
        }

        public T Value
        {
            get { return IsEdited ? _value : _originalValue; }
            set
            {
                // Any assignment counts as an edit, even one equal to the original or null, so
                // IsEdited becomes true whatever the value.
                IsEdited = true;
                _value = value;
            }
        }

        public T OriginalValue
        {
            get { return _originalValue; }
        }

        public void Reset()
        {
            // Only the flag is cleared: the last edited value stays stored but hidden, and Value
            // returns the original again.
            IsEdited = false;
        }
    }

    /// <summary>
    /// Edit wrapper around one user defined variable, with a single edited flag shared by its
    /// numeric and text forms.
    /// </summary>
    public class EditedUserDefinedVariableData
    {
        private readonly IUserDefinedVariable _original;
        private string _value;
        private float? _numericValue;
        public bool IsEdited { get; private set; }

        public bool IsNumericalValue
        {
            get { return _original.IsNumericalValue; }
        }
        public float? NumericalValue
        {
            get { return IsEdited ? _numericValue : NumericalOriginalValue; }
            set
            {
                IsEdited = true;
                _numericValue = value;
                // Setting the number also sets the text form, formatted with the invariant
                // culture, so TextValue reads "2.5" for 2.5f and null for null. Setting TextValue
                // does not update the number.
                _value = value?.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        public bool IsTextValue
        {
            get { return _original.IsTextValue; }
        }
        public string TextValue
        {
            // IsEdited is shared by both forms. After a text edit, NumericalValue returns the
            // stored numeric field, which is null if it was never set, rather than the original
            // number.
            get { return IsEdited ? _value : _original.TextValue; }
            set
            {
                IsEdited = true;
                _value = value;
            }
        }

        public float? NumericalOriginalValue
        {
            get { return _original.NumericalValue; }
        }
        public string TextOriginalValue
        {
            get { return _original.TextValue; }
        }

        public string Key
        {
            get { return _original.Key; }
        }

        public bool IsAddedUserDefinedVariable { get; }

        public bool IsGxPLocked => _original.IsGxPLocked;

        public EditedUserDefinedVariableData(IUserDefinedVariable original, bool isUserAdded)
        {
            _original = original;
            IsAddedUserDefinedVariable = isUserAdded;
        }

        public void Reset()
        {
            // Clears only the edited flag, so both getters return the original variable's values
            // again.
            IsEdited = false;
        }
    }
}
