/*
 * Holds a variable's edited value as plain text and turns it into an InjectionDataEditEntity for
 * saving. The base VariableModel reads and writes the text through CurrentValue and UpdateValue,
 * and compares ActualValueAsObject with the original to detect edits.
 */
using System;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit;

namespace Solrato.Platform20.Evaluation.VariableEditor.Models
{
    public class StringVariableModel : VariableModel
    {
        /// <summary>
        /// Backs both Value and ActualValueAsObject; if null is passed in, IsEdited compares null
        /// with the original.
        /// </summary>
        private string _actualValue;
        protected override object ActualValueAsObject => _actualValue;

        /// <summary>
        /// Passes false for isNumeric and no user-defined variable, so UserDefinedVariable stays
        /// null for models built here.
        /// </summary>
        public StringVariableModel(
            string value,
            EditCurvesModel curves,
            IInjectionModel inject,
            int subInjectIndex,
            bool isGxPLocked,
            VariableEditType variableType,
            IVariableEditedCallback callback) : base(
                false,
                curves,
                inject,
                subInjectIndex,
                isGxPLocked,
                variableType,
                callback)
        {
            _actualValue = value;
        }

        /// <summary>
        /// Lets the base derive IsNumeric from the user-defined variable, and supplies the variable
        /// that the UserDefined and AddedUserDefined branches of CreateInjectionDataEdit read.
        /// </summary>
        public StringVariableModel(
            string value,
            EditCurvesModel curves,
            IInjectionModel inject,
            int subInjectIndex,
            bool isGxPLocked,
            VariableEditType variableType,
            IUserDefinedVariable userDefinedVariable,
            IVariableEditedCallback callback) : base(
                curves,
                inject,
                subInjectIndex,
                isGxPLocked,
                variableType,
                userDefinedVariable,
                callback)
        {
            _actualValue = value;
        }

        protected override string CurrentValue()
        {
            return _actualValue;
        }

        protected override void UpdateValue(string value)
        {
            _actualValue = value;
        }

        public override InjectionDataEditEntity CreateInjectionDataEdit()
        {
            var result = new InjectionDataEditEntity
            {
                TextValue = _actualValue,
                IsNumeric = false,
                VariableEditType = VariableType
            };

            // Other edit types carry neither an index nor a name. The AddedUserDefined branch
            // reads UserDefinedVariable.Key, so a model of that type needs the constructor that
            // takes a user-defined variable.
            switch (VariableType)
            {
                case VariableEditType.UserDefined:
                    // List<T>.IndexOf uses default equality. With three variables on the
                    // injection, a match in second place gives 1 and no match gives -1.
                    result.UserVariableIndex = Inject.UserDefinedVariables.ToList().IndexOf(UserDefinedVariable);
                    break;
                case VariableEditType.AddedUserDefined:
                    result.VariableName = UserDefinedVariable.Key;
                    break;
            }

            return result;
        }
    }
}
