using System;

namespace Solrato.Time
{
  /// <summary>
  /// Represents a time source that is simply another time source with an offset.
  /// </summary>
  public sealed class OffsetTimeSource : ITimeSource
  {
    /// <summary>Initializes a new instance of the <see cref="OffsetTimeSource"/> class.</summary>
    /// <param name="timeSource">The source of time that will be offset.</param>
    /// <param name="offset">The offset of time from the source time.</param>
    /// <exception cref="ArgumentNullException">Thrown if the <paramref name="timeSource"/> is <c>null</c>.</exception>
    public OffsetTimeSource(ITimeSource timeSource, TimeSpan offset)
    {
      // The source is checked here so a null source fails at construction instead of on the first
      // sample. It is held by reference and sampled anew each time, so a live or settable source
      // keeps moving beneath the offset.
      TimeSource = timeSource ?? throw new ArgumentNullException(nameof(timeSource));
      // The offset may be negative or zero. Adding it to a sample near DateTimeOffset.MinValue or
      // MaxValue throws ArgumentOutOfRangeException when sampled, not here.
      Offset = offset;
    }

    /// <summary>Gets a reference to the <see cref="ITimeSource"/> time source that is the source of time that will be offset.</summary>
    private ITimeSource TimeSource { get; }

    /// <summary>Gets the offset from the source time to be represented by this time source.</summary>
    private TimeSpan Offset { get; }

    /// <summary>Samples the current time.</summary>
    /// <returns>The current time of this time source.</returns>
    public DateTimeOffset SampleCurrentTime() => TimeSource.SampleCurrentTime() + Offset;
  }
}
