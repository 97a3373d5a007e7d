using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.VariableEdit
{
    
    /// <summary>
    /// Entity containing data about a changed insertion.
    /// Variable name OR VariableType contain the info about the insertion, in the case of a VariableType the
    /// WizardEditType is used to determine the type.
    /// IsNumeric + NumericValue / TextValue / IntWizardEdit is used to determine the new value of the insertion.
    // The fields NumericWizardEditValue /  TestWizardEditValue / IntWizardEditValue may contain the 'exact' value given by the user
    // but this is not needed for correct update since change of value is done in the UI and corresponding strings are used (where they
    // are not changed to an absolute value instaed of a formula).
    /// </summary>
    public class InjectionDataEditEntity
    {
        /// <summary>
        /// Type of variable to be changed if not unknown
        /// </summary>
        public VariableEditType VariableEditType { get; set; }

        /// <summary>
        /// Is the variable int or float type
        /// </summary>
        public bool IsNumeric { get; set; }

        /// <summary>
        /// New value if numeric (float)
        /// </summary>
        public float? NumericValue { get; set; }

        /// <summary>
        /// If VariableEditType Text value old value
        /// </summary>
        public string TextValue { get; set; }

        /// <summary>
        /// If not text and not numeric value (UserDefined injection variables) 
        /// use this integer?? value variable
        /// </summary>
        public int IntegerValue { get; set; }

        /// <summary>
        /// If VariableEditType is UserDefinedInjectionVariable this is the index into the injections userdefined values collection
        /// </summary>
        public int UserVariableIndex { get; set; }

        /// <summary>
        /// The variable to change if VariableEditType is a UserDefinedInjectionVariable
        /// </summary>
        public string VariableName { get; set; }
    }
}
