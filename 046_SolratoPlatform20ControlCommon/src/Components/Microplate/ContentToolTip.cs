/*
 * Builds the multi-line hover text for a microplate vial from its solution, its optional
 * concentration and dilution, its named variables and a volume the caller passes in. Lines are
 * joined with the platform newline, and the volume line comes last with no trailing newline.
 */
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.Common.Formatters;
using System;

namespace Solrato.Platform20.Control.Common.Components.Microplate
{
    public static class ContentToolTip
    {
        /// <summary>
        /// Returned for vials with nothing to show, so callers get null rather than an empty
        /// string.
        /// </summary>
        private const string NoTooltip = null;

        private static readonly string NewLine = Environment.NewLine;

        public static string Create(PositioningVial content, double volume, string volumeUnit)
        {
            // A missing vial and the empty-vial placeholder type both produce no tooltip at all.
            if (content == null || content is EmptyPositioningVial)
                return NoTooltip;

            var variables = string.Empty;
            foreach (var positioningElementVariable in content.Variables)
            {
                // Variables whose value is null or renders as an empty string are skipped, so a
                // blank entry adds no "Name: " line.
                if (positioningElementVariable.Value == null || positioningElementVariable.Value.ToString().Length <= 0)
                    continue;

                // Each kept variable becomes "Name: value" plus a newline. With solution A, one
                // variable X=3, volume 10 and unit ml, the result is Solution: A, X: 3 and Volume:
                // 10 ml on three lines, and a volume of 0 still prints "0 ml".
                variables += positioningElementVariable.Name + ": " + positioningElementVariable.Value + NewLine;
            }

            // Concentration and dilution lines appear only when used and given a value; a negative
            // volume prints just the unit. The vial content carries no concentration unit, so none is shown.
            return
                "Solution: " + content.Solution + NewLine +
                       (content.Concentration.Used && content.Concentration.Value.HasValue ? "Concentration: " + content.Concentration.Value.Value+ NewLine : string.Empty) +
                       (content.Dilution.Used && content.Dilution.Value.HasValue ? "Dilution: " + content.Dilution.Value.Value + NewLine : string.Empty) + 
                       variables + 
                "Volume: " +
                       (volume >= 0 ? volume.ToString() + " " : string.Empty) +
                       volumeUnit;
        }
    }
}
