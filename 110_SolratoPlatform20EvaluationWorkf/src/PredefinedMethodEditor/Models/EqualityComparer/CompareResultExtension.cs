/*
 * Maps each CompareResult value to a color name string through a switch: None gives transparent,
 * Equal light green and NotEqual indian red. Any other value, such as an integer cast to the enum,
 * throws ArgumentOutOfRangeException.
 */
using System;

namespace Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.Models.EqualityComparer
{
    public static class CompareResultExtension
    {
        /// <summary>
        /// Callers receive these color names as plain strings, not as color objects.
        /// </summary>
        private const string NoneColor = "Transparent";
        private const string EqualColor = "LightGreen";
        private const string NotEqualColor = "IndianRed";

        /// <summary>
        /// Converts the compare result state to a color string
        /// </summary>
        public static string ToColorString(this CompareResult compareResult)
        {
            switch (compareResult)
            {
                case CompareResult.None:
                    return NoneColor;
                case CompareResult.Equal:
                    return EqualColor;
                case CompareResult.NotEqual:
                    return NotEqualColor;
                default:
                    throw new ArgumentOutOfRangeException(nameof(compareResult), compareResult, null);
            }
        }
    }
}
