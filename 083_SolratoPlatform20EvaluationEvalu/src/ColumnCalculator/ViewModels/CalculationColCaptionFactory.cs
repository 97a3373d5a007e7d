/*
 * Builds column captions in the form alias, " : ", display name, and recovers the alias from such
 * a caption.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.ViewModels
{
    public static class CalculationColCaptionFactory
    {
        private const string Separator = " : ";

        public static string Create(string columnAlias, string displayName)
        {
            return columnAlias + Separator + displayName;
        }

        public static string GetColumnAlias(string caption)
        {
            if (string.IsNullOrEmpty(caption))
            {
                return string.Empty;
            }

            // Uses an ordinal search for the first separator, so "A : B : C" yields "A". A caption
            // without the separator yields an empty string.
            int idx = caption.IndexOf(Separator, StringComparison.Ordinal);
            if (idx < 0)
            {
                return string.Empty;
            }

            return caption.Substring(0, idx);
        }
    }
}
