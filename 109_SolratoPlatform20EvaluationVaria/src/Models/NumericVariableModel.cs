/*
 * Variable model holding an optional float, which it exposes to the base class as text and as an
 * object and turns into an InjectionDataEditEntity for saving. One constructor takes the parser to
 * use and passes true as the base's first argument. The other is tied to a user-defined variable
 * and always uses FloatValueParser. Text conversion uses the current culture in both directions,
 * so a value written out by CurrentValue parses back under the same culture.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit;

namespace Solrato.Platform20.Evaluation.VariableEditor.Models
{
    public class NumericVariableModel : VariableModel
    {
        private float? _actualValue;

        protected override object ActualValueAsObject => _actualValue;

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Nullable is a generic under the hood, but does not increase experienced complexity.")]
        public IValueParser<float?> ValueParser { get; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Nullable is a generic under the hood, but does not increase experienced complexity.")]
        public NumericVariableModel(float? value, EditCurvesModel curves, IInjectionModel inject, int subInjectIndex, bool isGxPLocked, VariableEditType variableType, IVariableEditedCallback callback, IValueParser<float?> valueParser) : base(true, curves, inject, subInjectIndex, isGxPLocked, variableType, callback)
        {
            _actualValue = value;
            ValueParser = valueParser;
        }

        public NumericVariableModel(float? value, EditCurvesModel curves, IInjectionModel inject, int subInjectIndex, bool isGxPLocked, VariableEditType variableType, IUserDefinedVariable userDefinedVariable, IVariableEditedCallback callback) : base(curves, inject, subInjectIndex, isGxPLocked, variableType, userDefinedVariable, callback)
        {
            _actualValue = value;
            ValueParser = new FloatValueParser();
        }

        /// <summary>
        /// Used for edits that arrive already parsed. It marks the model dirty before storing the
        /// value.
        /// </summary>
        internal void ValueFromEditor(float? value)
        {
            Dirty = true;
            _actualValue = value;
        }

        protected override string CurrentValue()
        {
            // A null value yields a null string rather than an empty one.
            return _actualValue?.ToString(CultureInfo.CurrentCulture);
        }

        protected override void UpdateValue(string value)
        {
            // Unparseable text also clears the value, because ParseInput returns null on failure.
            _actualValue = value == null ? null : ParseInput(value);
        }

        private static float? ParseInput(string value)
        {
            if (!float.TryParse(value, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out var returnValue))
            {
                return null;
            }

            return returnValue;
        }

        public override InjectionDataEditEntity CreateInjectionDataEdit()
        {
            var ide = new InjectionDataEditEntity
                          {
                              NumericValue = _actualValue,
                              IsNumeric = true,
                              VariableEditType = VariableType
                          };
            // Only the user-defined types need an extra reference. Other types carry just the
            // value and the edit type.
            switch (VariableType)
            {
                case VariableEditType.UserDefined:
                    // Stored as the variable's position among the injection's user-defined
                    // variables. List.IndexOf gives -1 if the variable is not among them.
                    ide.UserVariableIndex = Inject.UserDefinedVariables.ToList().IndexOf(UserDefinedVariable);
                    break;
                case VariableEditType.AddedUserDefined:
                    // Variables the user added are identified by key instead of by position.
                    ide.VariableName = UserDefinedVariable.Key;
                    break;
            }
            return ide;
        }
    }
}
