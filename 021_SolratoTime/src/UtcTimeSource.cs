using System;

namespace Solrato.Time
{
  /// <summary>
  ///   Represents a time source that is based on the UTC coordinated world time.
  /// </summary>
  public sealed class UtcTimeSource : ITimeSource
  {
    /// <summary>Initializes a new instance of the <see cref="UtcTimeSource"/> class.</summary>
    private UtcTimeSource()
    {
    }

    /// <summary>Samples the current time.</summary>
    /// <returns>The current time of this time source.</returns>
    public DateTimeOffset SampleCurrentTime() => DateTimeOffset.UtcNow;

    /// <summary>Gets a reference to the singleton <see cref="UtcTimeSource"/> instance.</summary>
    public static UtcTimeSource Instance { get; } = new UtcTimeSource();
  }
}
