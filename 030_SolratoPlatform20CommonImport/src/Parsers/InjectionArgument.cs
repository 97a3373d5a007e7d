/*
 * Reads an injection label into name, key prefix and suffix, dual channel and injection type. Text
 * before the first ':' is the name, and a last word starting with '#' marks a multi-cycle label.
 * The type is looked up from the name's words without the last one, or without the last two for a
 * multi-cycle label.
 */
using System;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.Import.Parsers
{
    /// <summary>
    /// Decodes "Type Name[:Dual n]" or "Type Name #k". E.g. "Sample 3 #2" gives Name "Sample 3",
    /// Prefix "Sample_3_", Suffix "_#2" and type SingleCycleKinetics.
    /// </summary>
    internal class InjectionArgument
    {
        public string Text { get; }

        public string Name { get; }

        public string Prefix { get; }

        public string Suffix { get; }

        private string DualPart { get; }

        public bool IsDualA => string.Equals(DualPart, "Dual 1", StringComparison.Ordinal);

        public bool IsDualB => string.Equals(DualPart, "Dual 2", StringComparison.Ordinal);

        public InjectionType InjectionType { get; }

        public InjectionArgument(string text)
        {
            Text = text;
            // Null or empty text leaves the other properties unset: Name is null and InjectionType
            // keeps its default.
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            var parts = text.Split(':');
            var nameParts = parts[0].Split(' ');
            var namePartCount = nameParts.Length;
            var isMultiCycle = nameParts[namePartCount - 1].StartsWith("#", StringComparison.Ordinal);

            string injectionTypeString;
            if (isMultiCycle)
            {
                Name = string.Join(" ", nameParts.Take(namePartCount - 1));
                Prefix = string.Join("_", nameParts.Take(namePartCount - 1)) + "_";
                Suffix = "_" + nameParts[namePartCount - 1];
                DualPart = string.Empty;
                // A label of only "#k" or "n #k" gives an empty type string and therefore None.
                injectionTypeString = string.Join(" ", nameParts.Take(namePartCount - 2));
            }
            else
            {
                Name = parts[0];
                Prefix = string.Join("_", nameParts) + "_";
                Suffix = string.Empty;
                // Only the text between the first and second ':' is kept; "Sample 3:Dual 2" gives
                // Name "Sample 3", Prefix "Sample_3_", IsDualB true and type Analyte.
                DualPart = parts.Length > 1 ? parts[1] : string.Empty;
                injectionTypeString = string.Join(" ", nameParts.Take(namePartCount - 1));
            }

            InjectionType = BlrFileTypeConverter.GetInjectionType(injectionTypeString, isMultiCycle);
        }
    }
}
