/*
 * Defines the TIME argument type. Its definition line gives an integer min and max, and its values
 * may be plain seconds, mm:ss or hh:mm:ss. IsSyntaxOk converts a value to whole seconds through
 * TimeStringToIntString, then checks that number against the inclusive range. CompileValue turns
 * colon-separated text into the same number of seconds and passes text without a colon through
 * unchanged. A bad definition throws IniFileSyntaxException, while a bad value returns false with
 * the reason in errorMessage.
 */
using System;

namespace Solrato.Platform20.Control.MethodRun.ArgumentDefinitions
{
  class TimeArgumentDefinition : ArgumentDefinitionBase
  {
    /// <inheritdoc />
    public override bool NeedsToBeCompiled
    {
      get { return true; }
    }

    /// <summary>
    /// Reads exactly two integer tokens after the keyword, e.g. TIME 0 3600. No further token may
    /// follow.
    /// </summary>
    public TimeArgumentDefinition(StringParser parser)
      : base(ArgumentTypeIds.Time)
    {
      if (!parser.TryGetNextToken(out var rangeMinStr) ||
          !parser.TryGetNextToken(out var rangeMaxStr))
      {
        throw new InternalExceptions.IniFileSyntaxException("Missing TIME parameter definition field, expected syntax: TIME #min #max");
      }

      if (!int.TryParse(rangeMinStr, out var rangeMinInt))
      {
        throw new InternalExceptions.IniFileSyntaxException($"Invalid TIME parameter min value: {rangeMinStr}");
      }
      if (!int.TryParse(rangeMaxStr, out var rangeMaxInt))
      {
        throw new InternalExceptions.IniFileSyntaxException($"Invalid TIME parameter max value: {rangeMaxStr}");
      }

      MinValue = rangeMinInt;
      MaxValue = rangeMaxInt;

      // Equal bounds are rejected too, so TIME 5 5 fails.
      if (MinValue >= MaxValue)
      {
        throw new InternalExceptions.IniFileSyntaxException("TIME min value cannot be >= max value");
      }

      if (!parser.IsEndReached())
      {
        throw new InternalExceptions.IniFileSyntaxException("Too many parameter definition fields, expected syntax: TIME #min #max");
      }
    }

    /// <summary>
    /// Builds the type without reading a definition, so no parsing or bound check is done.
    /// </summary>
    internal TimeArgumentDefinition() : base(ArgumentTypeIds.Time) { }

    /// <summary>
    /// A value passes when it converts to whole seconds within MinValue to MaxValue inclusive. With
    /// TIME 0 60, 1:00 gives 60 and passes, while 1:01 gives 61 and fails.
    /// </summary>
    internal override bool IsSyntaxOk(string valueString, PrerunContext context, ref string errorMessage)
    {
      if (TimeStringToIntString(valueString, out var intString, ref errorMessage) == false) return false;

      // Also catches text with no colon that is not an integer, because TimeStringToIntString
      // hands such text back unchanged with success.
      if (!int.TryParse(intString, out var timeValue))
      {
        errorMessage = string.Format(System.Globalization.CultureInfo.InvariantCulture,
          "Invalid value, expecting an integer range: {0} - {1}", MinValue, MaxValue);
        return false;
      }
      if (timeValue < MinValue || timeValue > MaxValue)
      {
        errorMessage = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Out of range, valid range: {0} - {1}",
          MinValue, MaxValue);
        return false;
      }
      
      return true;
    }

    /// <summary>
    /// On success valueString holds the total seconds, e.g. 1:02:03 becomes 3723. Text without a
    /// colon is returned unchanged with true, leaving the integer check to the caller. On failure
    /// valueString keeps the original text.
    /// </summary>
    internal static bool TimeStringToIntString(string timeString, out string valueString, ref string errorMessage)
    {
      valueString = timeString;
      string[] timeParts = timeString.Split(':');
      int nr_of_parts = timeParts.Length;
      // Starts at zero because the mm:ss branch never sets hours, yet the final sum uses it.
      int hours = 0;
      int minutes;
      int seconds;

      if (nr_of_parts < 2)
      {
        return true;
      }

      // mm:ss format
      if (nr_of_parts < 3)
      {
        // Minutes have no upper limit in this form, so 75:00 is accepted as 4500 seconds.
        if (!int.TryParse(timeParts[0], out minutes) || !int.TryParse(timeParts[1], out seconds))
        {
          errorMessage = "Time format error";
          return false;
        }

        if (seconds > 59)
        {
          errorMessage = string.Format(System.Globalization.CultureInfo.InvariantCulture,
            "Time format error, when using the [mm:ss]-format, there cannot be more than 59 seconds.");
          return false;
        }

        // A seconds value under ten needs two digits: 1:05 passes, 1:5 fails.
        if (seconds < 10 && timeParts[1].Length < 2)
        {
          errorMessage = string.Format(System.Globalization.CultureInfo.InvariantCulture,
            "Time format error, when using the [mm:ss]-format and there are less than ten seconds the format must be: [mm:0s]. ");
          return false;
        }
      }

      // hh:mm:ss format
      else if (nr_of_parts < 4)
      {
        if (!int.TryParse(timeParts[0], out hours) || !int.TryParse(timeParts[1], out minutes) || !int.TryParse(timeParts[2], out seconds))
        {
          errorMessage = "Time format error";
          return false;
        }

        if (seconds > 59)
        {
          errorMessage = string.Format(System.Globalization.CultureInfo.InvariantCulture,
            "Time format error, when using the [hh:mm:ss]-format, there cannot be more than 59 seconds.");
          return false;
        }

        if (minutes > 59)
        {
          errorMessage = string.Format(System.Globalization.CultureInfo.InvariantCulture,
            "Time format error, when using the [hh:mm:ss]-format, there cannot be more than 59 minutes.");
          return false;
        }

        if (seconds < 10 && timeParts[2].Length < 2)
        {
          errorMessage = string.Format(System.Globalization.CultureInfo.InvariantCulture,
            "Time format error, when using the [hh:mm:ss]-format and there are less than ten seconds the format must be: [hh:mm:0s]. ");
          return false;
        }

        // The same two-digit rule applies to minutes, so 1:05:00 passes and 1:5:00 fails. Hours
        // have neither this rule nor an upper limit.
        if (minutes < 10 && timeParts[1].Length < 2)
        {
          errorMessage = string.Format(System.Globalization.CultureInfo.InvariantCulture,
            "Time format error, when using the [hh:mm:ss]-format and there are less than ten minutes the format must be: [hh:0m:ss]. ");
          return false;
        }
      }
      else  // (nr_of_parts > 3)
      {
        errorMessage = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Time format error, accepted formats: ss, mm:ss, hh:mm:ss");
        return false;
      }

      valueString = (3600 * hours + 60 * minutes + seconds).ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
      return true;
    }

    /// <summary>
    /// Folds the parts left to right as total*60 + part, so 1:02:03 gives ((1*60)+2)*60+3 = 3723,
    /// matching TimeStringToIntString. int.Parse throws on a part that is not an integer, so this
    /// expects text that IsSyntaxOk accepts.
    /// </summary>
    public override string CompileValue(RunContext context, string value)
    {
      // Replace via string.IndexOf() instead of RegEx to be faster
      if (value.IndexOf(":", StringComparison.Ordinal) == -1)
      {
        return value;
      }
      string[] time = value.Split(':');
      int timeInSeconds = 0;
      foreach (string part in time)
      {
        timeInSeconds = timeInSeconds * 60 + int.Parse(part, System.Globalization.NumberFormatInfo.InvariantInfo);
      }
      return timeInSeconds.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
    }

    /// <summary>
    /// Rebuilds the definition syntax, e.g. TIME 0 3600.
    /// </summary>
    public override string ToString()
    {
      return String.Format(System.Globalization.CultureInfo.InvariantCulture, "TIME {0} {1}", MinValue, MaxValue);
    }
  }
}
