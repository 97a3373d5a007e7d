/*
 * Splits a raw plate position into plate identity and position. It prefers an explicit plate
 * identity and the position's display name, and otherwise falls back to the regex groups; no match
 * yields empty strings. For example, with no plate identity, "R2B5" gives plate "R2", and position
 * "B5" when no display name is found.
 */
using Solrato.Platform20.Common.DisplayStrings;
using System.Text.RegularExpressions;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    internal class PlatePositionParser
    {
        public string PlateIdentity { get; }
        public string Position { get; set; }

        public PlatePositionParser(string rawPlateIdentity, string rawPosition)
        {
            var regex = Regex.Match(rawPosition??string.Empty, @"(R\d+)(\w+)");
            PlateIdentity = !string.IsNullOrWhiteSpace(rawPlateIdentity) ? rawPlateIdentity : regex.Groups[1].Value;

            var displayPosition = PositionDisplayNames.ToDisplayName(rawPosition);
            Position = !string.IsNullOrEmpty(displayPosition) ? displayPosition : regex.Groups[2].Value;
        }
    }
}
