/*
 * Exposes the chart boundary lines as a read-only collection.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.JalviRo.Api;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Boundary
{
    public interface IBoundaryLine
    {
        IReadOnlyCollection<IChartBoundary> BoundaryLines { get; }
    }
}
