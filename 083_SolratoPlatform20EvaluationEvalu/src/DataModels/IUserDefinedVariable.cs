using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    /// <summary>
    /// Describes the user defined variable in an injection.
    /// </summary>
    public interface IUserDefinedVariable
    {
        /// <summary>
        /// User defined variable Key.
        /// Example: "MyContact".
        /// </summary>
        String Key { get; }

        /// <summary>
        /// Checks if user defined variable is numeral. <see cref="NumericalValue"/>
        /// </summary>
        bool IsNumericalValue { get; }
        /// <summary>
        /// Gets the value for the numeral userdefined variable
        /// Example: "140.0"
        /// </summary>
        Nullable<float> NumericalValue { get; }
        /// <summary>
        /// Checks if user defined variable contains string value. <see cref="TextValue"/>
        /// </summary>
        bool IsTextValue { get; }
        /// <summary>
        /// Gets the value for the text userdefined variable.
        /// Example: "GBVD3"
        /// </summary>
        String TextValue { get; }

        /// <summary>
        /// true if the variable (but possibly not all variables in the list) has GxP Locks assigned. Can be used e.g. to highlight in userinterface.
        /// </summary>
        bool IsGxPLocked { get; }

        /// <summary>
        /// true if the variable has been added using 'Set user-defined variable' 
        /// </summary>
        bool IsAddedUserDefinedVariable { get; }
    }
}
