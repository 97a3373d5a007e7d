using System;

namespace Solrato.Time
{
  /// <summary>
  ///   Represents a time source that is based on the local time of the device.
  /// </summary>
  public sealed class LocalTimeSource : ITimeSource
  {
    /// <summary>Initializes a new instance of the <see cref="LocalTimeSource"/> class.</summary>
    private LocalTimeSource()
    {
    }

    /// <summary>Samples the current time.</summary>
    /// <returns>The current time of this time source.</returns>
    public DateTimeOffset SampleCurrentTime() => DateTimeOffset.Now;

    /// <summary>Gets a reference to the singleton <see cref="LocalTimeSource"/> instance.</summary>
    public static LocalTimeSource Instance { get; } = new LocalTimeSource();
  }
}
