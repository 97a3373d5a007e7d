/*
 * Finds positioning cycles linked through shared series numbers and tracks, across calls, which
 * cycles were visited and which rows were positioned. The constructor indexes cycles by each
 * series they contain. GetAllCyclesLinkedToCycle walks that index, and the Mark and Is methods let
 * callers skip work already done.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
  internal sealed class CycleHandler
  {
    private Dictionary<long, List<PositioningCycle>> SeriesToCycleMapping { get; }
    private HashSet<int> VisitedCycles { get; } = new HashSet<int>();
    private HashSet<PositioningRow> AlreadyPositionedRows { get; } = new HashSet<PositioningRow>();

    public CycleHandler(IEnumerable<PositioningCycle> cycles)
    {
      // A cycle listing series 5 and 7 goes into the lists for both keys 5 and 7, so two cycles
      // sharing series 7 meet in one list.
      SeriesToCycleMapping = cycles
        .SelectMany(c => c.SeriesInCycle.Select(cn => (cn, c)))
        .GroupBy(x => x.cn)
        .ToDictionary(cv => cv.Key, cv => cv.Select(c => c.c).ToList());
    }

    public IEnumerable<PositioningCycle> GetAllCyclesLinkedToCycle(PositioningCycle cycle)
    {
      var visitedSeries = new HashSet<long>();
      var toVisitStack = new Stack<long>();
      foreach (var s in cycle.SeriesInCycle)
      {
        toVisitStack.Push(s);
        visitedSeries.Add(s);
      }

      // This depth-first walk adds each series once, reaching every series connected to the
      // starting cycle through shared cycles.
      while (toVisitStack.Count > 0)
      {
        var current = toVisitStack.Pop();
        var relevantCycles = SeriesToCycleMapping.TryGetValue(current, out var mapped) ? mapped : Enumerable.Empty<PositioningCycle>();
        foreach (var sn in relevantCycles.SelectMany(c => c.SeriesInCycle).Where(s => !visitedSeries.Contains(s)))
        {
          toVisitStack.Push(sn);
          visitedSeries.Add(sn);
        }
      }

      // Prepending the starting cycle includes it even if it was not given to the constructor.
      // Visited cycles are dropped, and so are locked-row cycles unless they have the start's
      // number. The result is deduplicated by CycleNumber and ordered by it.
      return visitedSeries.SelectMany(s => SeriesToCycleMapping.TryGetValue(s, out var mapped) ? mapped : Enumerable.Empty<PositioningCycle>())
        .Prepend(cycle)
        .Where(c => !IsVisited(c) && (!c.HasLockedRow || c.CycleNumber == cycle.CycleNumber))
        .Distinct(new CycleComparer())
        .OrderBy(c => c.CycleNumber)
        .ToList();
    }

    public void MarkAsVisited(PositioningCycle cycle) => VisitedCycles.Add(cycle.CycleNumber);
    public bool IsVisited(PositioningCycle cycle) => VisitedCycles.Contains(cycle.CycleNumber);

    public void MarkAsPositioned(PositioningRow row) => AlreadyPositionedRows.Add(row);
    public bool IsAlreadyPositioned(PositioningRow row) => AlreadyPositionedRows.Contains(row);

    private sealed class CycleComparer : IEqualityComparer<PositioningCycle>
    {
      public bool Equals(PositioningCycle x, PositioningCycle y)
      {
        return x.CycleNumber == y.CycleNumber;
      }

      public int GetHashCode(PositioningCycle obj)
      {
        return obj.CycleNumber.GetHashCode();
      }
    }
  }
}
