using System;

namespace Solrato.Time
{
  /// <summary>
  /// Represents a time source that contains a constant instance in time.
  /// </summary>
  public sealed class ConstantTimeSource : ITimeSource
  {
    /// <summary>Initializes a new instance of the <see cref="ConstantTimeSource"/> class.</summary>
    /// <param name="time">The constant time structure that this time source represents.</param>
    public ConstantTimeSource(DateTimeOffset time)
    {
      // DateTimeOffset is a struct, so the stored time is a copy, and with no setter it stays the
      // same for the life of the instance; every sample returns the same moment and offset.
      Time = time;
    }

    /// <summary>Gets a reference to the time represented by this time source.</summary>
    private DateTimeOffset Time { get; }

    /// <summary>Samples the current time.</summary>
    /// <returns>The current time of this time source.</returns>
    public DateTimeOffset SampleCurrentTime() => Time;

    /// <summary>Get a <see cref="ConstantTimeSource"/> that represents the beginning of measurable time.</summary>
    public static ConstantTimeSource BeginningOfTime { get; } = DateTimeOffset.MinValue;

    /// <summary>Get a <see cref="ConstantTimeSource"/> that represents the end of measurable time.</summary>
    public static ConstantTimeSource EndOfTime { get; } = DateTimeOffset.MaxValue;

    /// <summary>
    /// Implicitly converts a <see cref="DateTimeOffset"/> to a <see cref="ConstantTimeSource"/>.
    /// </summary>
    /// <param name="time">The <see cref="DateTimeOffset"/> from which this conversion happens.</param>
    public static implicit operator ConstantTimeSource(DateTimeOffset time)
      => new ConstantTimeSource(time);
  }
}
