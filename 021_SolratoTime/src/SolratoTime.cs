using System;

namespace Solrato.Time
{
  /// <summary>
  /// Helpers that build, compare and clamp TimeSpan values. The unit methods are extension methods,
  /// so 5.Seconds() or 1.5.Minutes() read as literals; the float and double overloads allow
  /// fractional amounts, which TimeSpan rounds to its own precision.
  /// </summary>
  public static class SolratoTime
  {
    /// <summary>Returns the smaller <paramref name="a" /> or <paramref name="b" />.</summary>
    /// <param name="a">The first value to compare.</param>
    /// <param name="b">The second value to compare.</param>
    /// <returns>The smaller <paramref name="a" /> or <paramref name="b" />.</returns>
    public static TimeSpan Min(TimeSpan a, TimeSpan b)
      => a < b ? a : b;

    /// <summary>Returns the smallest of two or more <paramref name="timeSpans"/>.</summary>
    /// <param name="a">The first value to compare.</param>
    /// <param name="timeSpans">The remaining values to compare.</param>
    /// <returns>The smallest of two or more <paramref name="timeSpans"/>.</returns>
    public static TimeSpan Min(TimeSpan a, params TimeSpan[] timeSpans)
    {
      // An empty or omitted params array leaves the loop unrun, so the result is just a. Each pass
      // keeps the smaller value, so duplicates and order do not change the answer.
      foreach (var value in timeSpans)
        a = Min(a, value);

      // Example: Min(5s, 3s, 8s) compares 5s with 3s to keep 3s, then 3s with 8s to keep 3s, and
      // returns 3s.
      return a;
    }

    /// <summary>Returns the larger <paramref name="a" /> or <paramref name="b" />.</summary>
    /// <param name="a">The first TimeSpan to compare.</param>
    /// <param name="b">The second TimeSpan to compare.</param>
    /// <returns>The larger <paramref name="a" /> or <paramref name="b" />.</returns>
    public static TimeSpan Max(TimeSpan a, TimeSpan b)
      => a > b ? a : b;

    /// <summary>Returns the largest of two or more <paramref name="timeSpans"/>.</summary>
    /// <param name="a">The first value to compare.</param>
    /// <param name="timeSpans">The remaining values to compare.</param>
    /// <returns>The largest of two or more <paramref name="timeSpans"/>.</returns>
    public static TimeSpan Max(TimeSpan a, params TimeSpan[] timeSpans)
    {
      // Mirrors Min: with no extra values a is returned as is, and each pass keeps the larger
      // value, so Max(5s, 3s, 8s) returns 8s.
      foreach (var value in timeSpans)
        a = Max(a, value);

      // Since a is passed by value, reassigning it inside the loop leaves the caller's argument
      // unchanged.
      return a;
    }

    /// <summary>Constrains a value to lie between a <paramref name="min"/> and a <paramref name="max"/> value.</summary>
    /// <param name="value">The value to constrain.</param>
    /// <param name="min">The smaller of the two values to constrain to.</param>
    /// <param name="max">The larger of the two values to constrain to.</param>
    /// <returns>
    ///   <paramref name="value" /> if the <paramref name="value" /> is between the <paramref name="min" /> and <paramref name="max" /> values.
    ///   <paramref name="min" /> if the <paramref name="value" /> is less than the <paramref name="min" /> value.
    ///   <paramref name="max" /> if the <paramref name="value" /> is greater than the <paramref name="max" /> value.
    /// </returns>
    /// <exception cref="ArgumentException">Thrown if the <paramref name="min" /> value is ever greater than the <paramref name="max" /> value.</exception>
    public static TimeSpan Clamp(TimeSpan value, TimeSpan min, TimeSpan max)
    {
      // Checked before the value so a reversed range always fails, even when value would otherwise
      // pass through unchanged. Equal bounds are allowed and turn the method into a constant.
      if (min > max)
        throw new ArgumentException("Min must be <= max");

      // Example: Clamp(2s, 5s, 10s) returns 5s, Clamp(12s, 5s, 10s) returns 10s, and Clamp(7s, 5s,
      // 10s) returns 7s.
      if (value < min)
        return min;

      // Reached only when value >= min, so returning max here still stays inside the range.
      if (value > max)
        return max;

      // The bounds are inclusive: a value equal to min or max is returned unchanged.
      return value;
    }

    /// <summary>Creates a <see cref="TimeSpan" /> that represents the specified number of milliseconds.</summary>
    /// <returns>A TimeSpan that represents the specfied number of milliseconds.</returns>
    public static TimeSpan Milliseconds(this int value)
      => TimeSpan.FromMilliseconds(value);

    /// <summary>Creates a <see cref="TimeSpan" /> that represents the specified number of milliseconds.</summary>
    /// <returns>A TimeSpan that represents the specfied number of milliseconds.</returns>
    public static TimeSpan Milliseconds(this float value)
      => TimeSpan.FromMilliseconds(value);
    
    /// <summary>Creates a <see cref="TimeSpan" /> that represents the specified number of milliseconds.</summary>
    /// <returns>A TimeSpan that represents the specfied number of milliseconds.</returns>
    public static TimeSpan Milliseconds(this double value)
      => TimeSpan.FromMilliseconds(value);
    
    /// <summary>Creates a <see cref="TimeSpan" /> that represents the specified number of seconds.</summary>
    /// <returns>A TimeSpan that represents the specfied number of seconds.</returns>
    public static TimeSpan Seconds(this int value)
      => TimeSpan.FromSeconds(value);

    /// <summary>Creates a <see cref="TimeSpan" /> that represents the specified number of seconds.</summary>
    /// <returns>A TimeSpan that represents the specfied number of seconds.</returns>
    public static TimeSpan Seconds(this float value)
      => TimeSpan.FromSeconds(value);

    /// <summary>Creates a <see cref="TimeSpan" /> that represents the specified number of seconds.</summary>
    /// <returns>A TimeSpan that represents the specfied number of seconds.</returns>
    public static TimeSpan Seconds(this double value)
      => TimeSpan.FromSeconds(value);

    /// <summary>Creates a <see cref="TimeSpan" /> that represents the specified number of minutes.</summary>
    /// <returns>A TimeSpan that represents the specfied number of minutes.</returns>
    public static TimeSpan Minutes(this int value)
      => TimeSpan.FromMinutes(value);

    /// <summary>Creates a <see cref="TimeSpan" /> that represents the specified number of minutes.</summary>
    /// <returns>A TimeSpan that represents the specfied number of minutes.</returns>
    public static TimeSpan Minutes(this float value)
      => TimeSpan.FromMinutes(value);

    /// <summary>Creates a <see cref="TimeSpan" /> that represents the specified number of minutes.</summary>
    /// <returns>A TimeSpan that represents the specfied number of minutes.</returns>
    public static TimeSpan Minutes(this double value)
      => TimeSpan.FromMinutes(value);

    /// <summary>Creates a <see cref="TimeSpan" /> that represents the specified number of hours.</summary>
    /// <returns>A TimeSpan that represents the specified number of hours.</returns>
    public static TimeSpan Hours(this int value)
      => TimeSpan.FromHours(value);

    /// <summary>Creates a <see cref="TimeSpan" /> that represents the specified number of hours.</summary>
    /// <returns>A TimeSpan that represents the specified number of hours.</returns>
    public static TimeSpan Hours(this float value)
      => TimeSpan.FromHours(value);

    /// <summary>Creates a <see cref="TimeSpan" /> that represents the specified number of hours.</summary>
    /// <returns>A TimeSpan that represents the specified number of hours.</returns>
    public static TimeSpan Hours(this double value)
      => TimeSpan.FromHours(value);

    /// <summary>Creates a <see cref="TimeSpan" /> that represents the specified number of days.</summary>
    /// <returns>A TimeSpan that represents the specified number of days.</returns>
    public static TimeSpan Days(this int value)
      => TimeSpan.FromDays(value);

    /// <summary>Creates a <see cref="TimeSpan" /> that represents the specified number of days.</summary>
    /// <returns>A TimeSpan that represents the specified number of days.</returns>
    public static TimeSpan Days(this float value)
      => TimeSpan.FromDays(value);

    /// <summary>Creates a <see cref="TimeSpan" /> that represents the specified number of days.</summary>
    /// <returns>A TimeSpan that represents the specified number of days.</returns>
    public static TimeSpan Days(this double value)
      => TimeSpan.FromDays(value);
  }
}
