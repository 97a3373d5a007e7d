/*
 * Serves as the IChartAxis an Axis starts with: hidden, linear, with no grid lines and a 0 to 100
 * range. Only IsLogarithmic and CurrentMinMax can be changed. The event accessors ignore handlers,
 * so no change notification is ever raised.
 */
using Solrato.Platform20.Common.JalviRo.Api;
using System.ComponentModel;

namespace Solrato.Platform20.Common.JalviRo.Component.Helpers
{
    internal class DefaultChartAxis : IChartAxis
    {
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { }
            remove { }
        }

        public bool Visible { get; } = false;
        public string Text { get; } = "";
        public string Unit { get; } = "";
        public bool IsMajorGridLinesShown { get; } = false;
        public bool IsMinorGridLinesShown { get; } = false;
        public IMajorTickLabelProvider MajorTickLabelProvider { get; } = new DefaultMajorTickLabelProvider();
        public bool IsLogarithmic { get; set; } = false;
        public bool IsAutoScale { get; } = false;
        public Range CurrentMinMax { get; set; } = new MinMaxRange(0, 100);
        public Range ManualMinMax { get; } = new MinMaxRange(0, 100);

    }
}
