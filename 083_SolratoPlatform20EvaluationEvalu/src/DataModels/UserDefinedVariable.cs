/*
 * A named user-defined variable that holds either a nullable float or a string, with the kind
 * fixed at creation. Reading the value of the other kind throws InvalidOperationException, so
 * callers check IsNumericalValue or IsTextValue first. Public constructors make variables that are
 * not marked as added, while the factory makes added, unlocked ones with an empty value.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public class UserDefinedVariable : IUserDefinedVariable
    {
        private readonly float? _numericalValue;
        private readonly string _textValue;

        /// <summary>
        /// Shared base of the typed constructors; it sets only the key, kind and flags, and each
        /// caller stores the value.
        /// </summary>
        private UserDefinedVariable(string key, UserDefinedVariableType valueType, bool isAddedUserDefinedVariable, bool isGxPLocked)
        {
            Key = key;
            ValueType = valueType;
            IsAddedUserDefinedVariable = isAddedUserDefinedVariable;
            IsGxPLocked = isGxPLocked;
        }

        private UserDefinedVariable(string key, string textValue, bool isAddedUserDefinedVariable, bool isGxPLocked) : this(key, UserDefinedVariableType.String, isAddedUserDefinedVariable, isGxPLocked)
        {
            _textValue = textValue;
        }

        public UserDefinedVariable(string key, string textValue, bool isGxPLocked) : this(key, textValue, false, isGxPLocked)
        {
        }

        private UserDefinedVariable(string key, float? numericalValue, bool isAddedUserDefinedVariable, bool isGxPLocked) : this(key, UserDefinedVariableType.Float, isAddedUserDefinedVariable, isGxPLocked)
        {
            _numericalValue = numericalValue;
        }

        public UserDefinedVariable(string key, float? numericalValue, bool isGxPLocked) : this(key, numericalValue, false, isGxPLocked)
        {
        }

        /// <summary>
        /// Float variables start with a null value and string variables with an empty string; any
        /// other kind throws ArgumentOutOfRangeException.
        /// </summary>
        public static IUserDefinedVariable CreateAddedUserDefinedVariable(string key, UserDefinedVariableType valueType)
        {
            if (valueType == UserDefinedVariableType.Float)
            {
                // The named argument selects the float overload; a bare null would match both the
                // string and float? overloads.
                return new UserDefinedVariable(key, numericalValue: default(float?), isAddedUserDefinedVariable: true, isGxPLocked: false);
            }
            if (valueType == UserDefinedVariableType.String)
            {
                // A typed local binds the call to the string overload.
                string textValue = string.Empty;
                return new UserDefinedVariable(key, textValue, isAddedUserDefinedVariable: true, isGxPLocked: false);
            }
            throw new ArgumentOutOfRangeException(nameof(valueType));
        }

        private UserDefinedVariableType ValueType { get; }
        public string Key { get; }

        public bool IsNumericalValue => ValueType == UserDefinedVariableType.Float;

        /// <summary>
        /// Throws for string variables; for float ones it may still return null.
        /// </summary>
        public float? NumericalValue
        {
            get
            {
                if (ValueType != UserDefinedVariableType.Float)
                {
                    throw new InvalidOperationException("The value is not of numerical type.");
                }
                return _numericalValue;
            }
        }

        public bool IsTextValue => ValueType == UserDefinedVariableType.String;

        /// <summary>
        /// Throws for float variables; an added string variable returns an empty string.
        /// </summary>
        public string TextValue
        {
            get
            {
                if (ValueType != UserDefinedVariableType.String)
                {
                    throw new InvalidOperationException("The value is not of text type.");
                }
                return _textValue;
            }
        }

        public bool IsGxPLocked { get; }
        public bool IsAddedUserDefinedVariable { get; }
    }
}
