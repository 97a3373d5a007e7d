/*
 * Parses a string into a T and reports the outcome through one of two callbacks.
 */
using System;

namespace Solrato.Platform20.Evaluation.VariableEditor.Models
{
    public interface IValueParser<out T>
    {
        void Parse(string value, Action<T> onSuccess, Action<string> onFail);
    }
}
