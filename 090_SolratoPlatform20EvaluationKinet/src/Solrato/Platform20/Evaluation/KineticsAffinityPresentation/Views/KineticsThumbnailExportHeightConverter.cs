/*
 * Computes the export height of a kinetics thumbnail chart from a bound CurveGroupViewModel.
 * Convert picks a height function from _heights by ThumbnailChartSize and applies it to
 * ThumbnailSize. The Small, Medium and Large chart sizes add a base height to the extra height
 * from ExtraSize. Screen and Full can return Double.NaN, which WPF layout treats as auto height.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.Views
{
    public class KineticsThumbnailExportHeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other bound value, including null, yields null instead of a height.
            if (!(value is CurveGroupViewModel curveGroupViewModel))
            {
                return null;
            }

            // A ThumbnailChartSize with no entry in _heights makes the dictionary indexer throw
            // KeyNotFoundException.
            var chartPair = _heights[curveGroupViewModel.ThumbnailChartSize];
            var size = curveGroupViewModel.ThumbnailSize;

            return chartPair?.Invoke(size);
        }

        /// <summary>
        /// Example: a Medium chart with a Detailed thumbnail gives 200 + 260 = 460, and a Small
        /// chart with a Standard thumbnail gives 135 + 60 = 195.
        /// </summary>
        private readonly Dictionary<ThumbnailChartSize, Func<ThumbnailSize, double>> _heights = new Dictionary<ThumbnailChartSize, Func<ThumbnailSize, double>>
        {
            {  ThumbnailChartSize.Screen, ScreenSize},
            {  ThumbnailChartSize.Small, s => 135 + ExtraSize(s)},
            {  ThumbnailChartSize.Medium, s => 200 + ExtraSize(s)},
            {  ThumbnailChartSize.Large, s => 280 + ExtraSize(s)},
            {  ThumbnailChartSize.Full, s => Double.NaN},
        };

        private static double ScreenSize(ThumbnailSize size)
        {
            if (size == ThumbnailSize.Small)
            {
                return 104; // no height adjustment for small thumbnails
            }

            return Double.NaN; // auto for all other sizes
        }

        private static double ExtraSize(ThumbnailSize size)
        {
            switch (size)
            {
                case ThumbnailSize.Standard:
                    return 60;
                case ThumbnailSize.Detailed:
                    return 260;
            }

            // Any ThumbnailSize other than Standard or Detailed adds 10, so a Large chart with a
            // Small thumbnail gets 280 + 10 = 290.
            return 10;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings can use this converter.
            throw new NotImplementedException();
        }
    }
}
