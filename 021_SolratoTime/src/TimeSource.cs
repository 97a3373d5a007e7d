using System;

namespace Solrato.Time
{
  /// <summary>
  /// Manages the instances of <see cref="ITimeSource"/> across the framework and provides
  /// access to well-known <see cref="ITimeSource"/>s.
  /// </summary>
  public static class TimeSource
  {
    /// <summary>Gets a reference to the singleton <see cref="LocalTimeSource" />.</summary>
    public static ITimeSource LocalTime
      => LocalTimeSource.Instance;

    /// <summary>Gets a reference to the singleton <see cref="UtcTimeSource" />.</summary>
    public static ITimeSource UtcTime
      => UtcTimeSource.Instance;

    /// <summary>Gets the current time in local time context.</summary>
    /// <param name="source">The <see cref="ITimeSource" /> used to sample the times.</param>
    /// <returns>The <see cref="DateTime"/> in local time context.</returns>
    public static DateTime SampleLocalDateTime(this ITimeSource source) => source.SampleCurrentTime().LocalDateTime;

    /// <summary>Gets the current time in UTC time context.</summary>
    /// <param name="source">The <see cref="ITimeSource"/> used to sample the times.</param>
    /// <returns>The <see cref="DateTime"/> in UTC time context.</returns>
    public static DateTime SampleUtcDateTime(this ITimeSource source) => source.SampleCurrentTime().UtcDateTime;

    /// <summary>
    /// Offsets this <see cref="ITimeSource"/> by the specified <see cref="TimeSpan"/>, producing
    /// a new <see cref="ITimeSource"/>.
    /// </summary>
    /// <param name="source">The <see cref="ITimeSource"/>.</param>
    /// <param name="offset">The offset to take.</param>
    /// <returns>A new <see cref="ITimeSource"/> that represents the specified <paramref name="source"/> with the given <paramref name="offset"/>.</returns>
    public static ITimeSource OffsetBy(this ITimeSource source, TimeSpan offset) => new OffsetTimeSource(source, offset);

    /// <summary>Creates an <see cref="ITimeSource"/> that is in a constant instance in time at the given timestamp.</summary>
    /// <param name="timestamp">The <see cref="DateTimeOffset"/> time instant that the constant time source represents.</param>
    /// <returns>An new <see cref="ITimeSource"/> instance in a constant time instance.</returns>
    public static ITimeSource Constant(DateTimeOffset timestamp)
      => new ConstantTimeSource(timestamp);

    /// <summary>Creates an <see cref="ITimeSource"/> that is can be set to a specific time at a later point after initial construction.</summary>
    /// <param name="timestamp">The <see cref="DateTimeOffset"/> that represents the initial time instance.</param>
    /// <returns>An instance of an <see cref="ITimeSource"/> that can be set at a later time after the initial time instance.</returns>
    public static SettableTimeSource Settable(DateTimeOffset timestamp)
      => new SettableTimeSource(timestamp);
  }
}
