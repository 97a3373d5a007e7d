/*
 * Immutable user-defined variable holding a key, a flag saying whether it is text, and a text
 * value and a numeric value; UserDefinedComparer reads TextValue when IsText is true and
 * NumericalValue otherwise.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models
{
    internal class UserDefined : IUserDefined
    {
        public string Key { get; }
        public bool IsText { get; }

        public string TextValue { get; }

        public float? NumericalValue { get; }

        public UserDefined(string key, bool isText, string textValue, float? numericalValue)
        {
            Key = key;
            IsText = isText;
            TextValue = textValue;
            NumericalValue = numericalValue;
        }
    }
}
