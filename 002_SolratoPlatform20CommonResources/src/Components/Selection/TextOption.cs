/*
 * Pairs a choice value with the label shown for it and builds such pairs for booleans and enums. A
 * null label throws, while the item itself is not checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.Resources.Components.Selection
{
    public sealed class TextOption<TItem>
    {
        public TextOption(TItem item, string text)
        {
            Item = item;
            Text = text ?? throw new ArgumentNullException(nameof(text));
        }
        public TItem Item { get; }
        public string Text { get; }
    }

    public static class TextOption
    {
        public static IEnumerable<TextOption<bool>> ForBool(string trueText, string falseText)
        {
            return new[]
            {
                new TextOption<bool>(true, trueText),
                new TextOption<bool>(false, falseText)
            };
        }

        public static IEnumerable<TextOption<T>> ForEnumerable<T>() where T : Enum
        {
            return ForEnumerable<T>(e => e.ToString());
        }

        public static IEnumerable<TextOption<T>> ForEnumerable<T>(Func<T, string> toString) where T : Enum
        {
            // Options follow the order Enum.GetValues returns. The sequence is lazy, so toString
            // runs again and new TextOption objects are made each time it is enumerated.
            return Enum.GetValues(typeof(T)).Cast<T>().Select(e => new TextOption<T>(e, toString(e)));
        }
    }
}
