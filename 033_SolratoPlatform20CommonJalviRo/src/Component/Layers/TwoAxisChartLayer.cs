/*
 * Base for chart layers placed by an X and a Y axis. Replacing either axis triggers a new arrange,
 * a layer reports that it uses an axis if the axis is one of its two, and the default data range
 * is unbounded, so subclasses such as the scatterplot override it.
 */
using System.Windows;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.JalviRo.Component.Helpers;

namespace Solrato.Platform20.Common.JalviRo.Component.Layers
{
    /// <summary>
    /// Common base for chart layers with two axes
    /// </summary>
    public abstract class TwoAxisChartLayer : ChartLayer
    {
        /// <summary>
        /// AffectsArrange makes a different axis re-run arrange, which is where subclasses position
        /// their content.
        /// </summary>
        public static readonly DependencyProperty XAxisProperty = DependencyProperty.Register(
            "XAxis", typeof(Axis), typeof(TwoAxisChartLayer), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsArrange));

        public static readonly DependencyProperty YAxisProperty = DependencyProperty.Register(
            "YAxis", typeof(Axis), typeof(TwoAxisChartLayer), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsArrange));

        public Axis XAxis
        {
            get { return (Axis) GetValue(XAxisProperty); }
            set { SetValue(XAxisProperty, value); }
        }


        public Axis YAxis
        {
            get { return (Axis) GetValue(YAxisProperty); }
            set { SetValue(YAxisProperty, value); }
        }

        /// <summary>
        /// Compares by reference against both axes; a null argument matches an axis that is not
        /// set.
        /// </summary>
        public override bool IsAxisUsed(Axis axis)
        {
            return XAxis == axis || YAxis == axis;
        }

        /// <summary>
        /// NoBounds is returned for both directions until a subclass supplies real ranges.
        /// </summary>
        public override Range LayerDataRange(bool horizontal)
        {
            return Range.NoBounds;
        }
    }
}
