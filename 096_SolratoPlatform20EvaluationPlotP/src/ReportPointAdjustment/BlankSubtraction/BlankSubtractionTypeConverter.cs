/*
 * Converts BlankSubtractionType values to display text and back for WPF bindings, using one fixed
 * map of four entries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment.BlankSubtraction
{
    public class BlankSubtractionTypeConverter : IValueConverter
    {
        private static readonly Dictionary<BlankSubtractionType, string> Map = new Dictionary<BlankSubtractionType, string>
            {
                {BlankSubtractionType.AverageNearest, "Average nearest"},
                {BlankSubtractionType.Following, "Following"},
                {BlankSubtractionType.Nearest, "Nearest"},
                {BlankSubtractionType.Preceding, "Preceding"}
            };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            if (value is BlankSubtractionType)
                return Map[(BlankSubtractionType) value];

            // Only a List<BlankSubtractionType> or a subclass is accepted here; other sequences,
            // such as arrays, reach the ArgumentException.
            var types = value as List<BlankSubtractionType>;
            if (types != null)
                return types.Select(t => Map[t]).ToList();

            throw new ArgumentException("Unknown value", "value");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            // Matching uses string.Equals, which is exact and case-sensitive. A string not in the
            // map makes FirstOrDefault return an empty pair, so its Key is
            // default(BlankSubtractionType).
            if (value is string)
                return Map.FirstOrDefault(p => p.Value.Equals(value)).Key;

            throw new ArgumentException("Unknown value", "value");
        }

    }
}
