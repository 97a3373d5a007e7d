using System;

namespace Solrato.Time
{
  /// <summary>
  /// Represents a time source that contains a constant instance in time that can be mutated at a later time.
  /// </summary>
  public sealed class SettableTimeSource : ITimeSource
  {
    /// <summary>Initializes a new instance of the <see cref="SettableTimeSource"/> class.</summary>
    /// <param name="initialTime">The initial constant time instance.</param>
    public SettableTimeSource(DateTimeOffset initialTime)
    {
      // Unlike ConstantTimeSource, CurrentTime has a public setter, so callers can move this clock
      // forward or backward between samples; the value only changes when a caller assigns it.
      CurrentTime = initialTime;
    }

    /// <summary>Gets or sets the current constant time.</summary>
    /// <value>The current constant time.</value>
    public DateTimeOffset CurrentTime { get; set; }

    /// <summary>Samples the current time.</summary>
    /// <returns>The current time of this time source.</returns>
    public DateTimeOffset SampleCurrentTime() => CurrentTime;
  }
}
