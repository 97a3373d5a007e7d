/*
 * Computes the export width of a kinetics thumbnail chart from a bound CurveGroupViewModel and is
 * the width counterpart of KineticsThumbnailExportHeightConverter. Convert picks a function from
 * _widths by ThumbnailChartSize. Small, Medium and Large return a fixed width whatever the
 * ThumbnailSize, and only Screen looks at ThumbnailSize through ScreenSize.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.Views
{
    public class KineticsThumbnailExportWidthConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is CurveGroupViewModel curveGroupViewModel))
            {
                return null;
            }

            // A ThumbnailChartSize missing from _widths makes the indexer throw
            // KeyNotFoundException.
            var chartPair = _widths[curveGroupViewModel.ThumbnailChartSize];
            var size = curveGroupViewModel.ThumbnailSize;

            return chartPair?.Invoke(size);
        }

        private static double ScreenSize(ThumbnailSize size)
        {
            if (size == ThumbnailSize.Small)
            {
                return 104; // no width adjustment for small thumbnails
            }
            // On screen, Detailed thumbnails get a fixed width of 260, while the height converter
            // gives them Double.NaN.
            if (size == ThumbnailSize.Detailed)
            {
                return 260; // 3 lines in groups that span 2 columns
            }
            return Double.NaN; // auto for all other sizes
        }

        /// <summary>
        /// Full, and Screen with a Standard thumbnail, return Double.NaN, which WPF layout treats
        /// as auto width.
        /// </summary>
        private readonly Dictionary<ThumbnailChartSize, Func<ThumbnailSize, double>> _widths = new Dictionary<ThumbnailChartSize, Func<ThumbnailSize, double>>
        {
            {  ThumbnailChartSize.Screen, ScreenSize},
            {  ThumbnailChartSize.Small, s => 215 },
            {  ThumbnailChartSize.Medium, s=> 330 },
            {  ThumbnailChartSize.Large, s => 450 },
            {  ThumbnailChartSize.Full, s => Double.NaN},
        };

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings can use this converter.
            throw new NotImplementedException();
        }
    }
}
