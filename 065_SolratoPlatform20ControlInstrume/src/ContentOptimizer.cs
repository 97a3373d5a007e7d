/*
 * Interns RowContent values. Content equal to one already seen returns the cached instance; new
 * content gets an OptimizedRowContent numbered from 0 upward.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
  public sealed class ContentOptimizer
  {
    private long Optimized { get; set; }
    private Dictionary<RowContent, OptimizedRowContent> Cache { get; } = new Dictionary<RowContent, OptimizedRowContent>();

    public OptimizedRowContent Optimize(RowContent content)
    {
      if (!Cache.TryGetValue(content, out var optimized))
      {
        optimized = new OptimizedRowContent(Optimized++, content);
        Cache.Add(content, optimized);
      }

      return optimized;
    }

    public void Clear()
    {
      // Because the counter is reset along with the cache, numbering restarts at 0 after Clear.
      Optimized = 0;
      Cache.Clear();
    }
  }
}
