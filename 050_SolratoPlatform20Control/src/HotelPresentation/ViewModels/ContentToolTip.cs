/*
 * Builds the multi-line tooltip text for a vial's content. The text has a solution line, optional
 * concentration and dilution lines, and a volume line. It returns null when there is no content or
 * the content is an EmptyPositioningVial.
 */
using System;
using System.Globalization;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.Common.Formatters;

namespace Solrato.Platform20.Control.HotelPresentation.ViewModels
{
   public static class ContentToolTip
   {
      private static readonly string NewLine = Environment.NewLine;

      private const string NoTooltip = null;

      public static string Create(PositioningVial content, double volume, string volumeUnit)
      {
         if ((content == null) || (content is EmptyPositioningVial))
         {
            return NoTooltip;
         }

         // A concentration or dilution line appears only when that value is marked Used and has a
         // value. A negative volume drops the number: volume -1 with "Full" ends in "Volume:
         // Full", while 2.5 with "µl" gives "Volume: 2.5 µl".
         return $"Solution: {content.Solution}{NewLine}" +
                $"{(!content.Concentration.Used || !content.Concentration.Value.HasValue ? "" : $"Concentration: {ConcentrationFormatter.Format(content.Concentration.Value.Value, content.ConcentrationUnit)}{NewLine}")}" +
                $"{(!content.Dilution.Used || !content.Dilution.Value.HasValue ? string.Empty : $"Dilution: {content.Dilution.Value.Value.ToString(CultureInfo.CurrentCulture)}{NewLine}")}" +
                $"Volume: {(volume >= 0 ? volume + " " : "")}{volumeUnit}";
      }
   }
}
