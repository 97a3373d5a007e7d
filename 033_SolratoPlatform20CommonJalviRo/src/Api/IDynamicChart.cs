/*
 * Exposes a chart's axes as an enumerable of IChartAxis.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Common.JalviRo.Api {
    public interface IDynamicChart {
        IEnumerable<IChartAxis> Axis { get; }
    }
}
