using System.Windows;
using System.Windows.Controls;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.BinChart.Api;

namespace Solrato.Platform20.Evaluation.BinChart
{
    /// <summary>
    /// Dock panel that carries a legend position for the chart area; the default is
    /// ChartLegendPosition.Hidden.
    /// </summary>
    public class ChartAreaWithLegend : DockPanel
    {
        public static readonly DependencyProperty LegendPositionProperty = DependencyProperty.Register("LegendPosition", typeof(ChartLegendPosition), typeof(ChartAreaWithLegend), new PropertyMetadata(ChartLegendPosition.Hidden));

        public ChartLegendPosition LegendPosition
        {
            get => (ChartLegendPosition) GetValue(LegendPositionProperty);
            set => SetValue(LegendPositionProperty, value);

        }

    }

}
