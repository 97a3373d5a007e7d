using System;
using System.Text;
using System.Text.RegularExpressions;
using Solrato.Platform20.Control.MethodRun.Exceptions;


using System.Diagnostics.CodeAnalysis;

#nullable disable 


#region Time related control types

namespace Solrato.Platform20.Control.MethodRun
{
    /// <summary>
    /// Represents any time spec in a methods, regular or absolute.
    /// ICloneable implementation.
    /// </summary>
    internal class TimeControlParameter : ICloneable
    {
        /// <summary>
        /// Accepts optional '*', then seconds, m:ss or h:mm:ss, then up to three decimals. Fields
        /// after the first must be 00-59, while the leading field has no upper limit.
        /// </summary>
        private static Regex timeParameterRegex_st = new Regex(@"\A[\*]?(?<t0>-?[0-9]+)([:](?<t1>[0-5][0-9])([:](?<t2>[0-5][0-9]))?)?(\.(?<dec>[0-9]{1,3}))?\Z", RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// long style time in seconds.
        /// </summary>
        public int Time { get; set; }

        /// <summary>
        /// Differs from this.Time only when Time has fractional part.
        /// </summary>
        public int AdditionalMilliseconds { get; private set; }

        /// <summary>
        /// Getter of a fractional converted time value.
        /// </summary>
        public double DecimalTime
        {
            get
            {
                if (AdditionalMilliseconds == 0)
                    return Time;
                if (Time >= 0)
                    return (Time) + (AdditionalMilliseconds / 1000.0);
                else
                    return (Time) - (AdditionalMilliseconds / 1000.0);
            }
        }

        /// <summary>
        /// For a time expression like "-T-1.1R" this is the time in the beginning of the curve (ie. "-1").
        /// </summary>
        public TimeOffset RPointOffsetTime { get; set; }

        /// <summary>
        /// Signals a '*' on the time spec.  
        /// </summary>
        public bool IsReferencePoint { get; set; }


        /// <summary>
        /// Signals a '*' on the time spec of a timeless command.  
        /// </summary>
        public bool IsTimelessReferencePoint { get; private set; }

        /// <summary>
        /// Proper text needs no minus sign.
        /// </summary>
        public bool IsPositive
        {
            get { return Time >= 0; }
        }

        /// <summary>
        /// Positive time = 0, "zero" = false, reference point
        /// </summary>
        public TimeControlParameter()
        {
            Time = 0;
            AdditionalMilliseconds = 0;
            RPointOffsetTime = null;
            IsReferencePoint = false;
            IsTimelessReferencePoint = false;
        }

        /// <summary>
        /// Positive time, no fractional part.
        /// </summary>
        public TimeControlParameter(int time, bool isReferencePoint)
        {
            Time = time;
            AdditionalMilliseconds = 0;
            RPointOffsetTime = null;
            IsReferencePoint = isReferencePoint;
            IsTimelessReferencePoint = false;
        }

        /// <summary>
        /// Timeless command.
        /// </summary>
        public TimeControlParameter(bool isTimelessReferencePoint)
        {
            Time = 0;
            AdditionalMilliseconds = 0;
            RPointOffsetTime = null;
            IsReferencePoint = isTimelessReferencePoint;
            IsTimelessReferencePoint = isTimelessReferencePoint;
        }

        /// <summary>
        /// Full featured time notation.
        /// </summary>
        public TimeControlParameter(int time, int additionalMilliseconds, bool isReferencePoint) : this(time, isReferencePoint)
        {
            AdditionalMilliseconds = additionalMilliseconds;
        }

        public void ClearReferencePoint()
        {
            IsReferencePoint = false;
            IsTimelessReferencePoint = false;
        }

        /// <summary>
        /// Converts a time spec from text to structured object.
        /// </summary>
        /// <returns>True if the text represented a valid time spec.</returns>
        public static bool TryParseTime(string timeControlText, out TimeControlParameter returnedTimeControlParameter)
        {
            int time;
            bool isReferencePoint = timeControlText.StartsWith("*", StringComparison.Ordinal);
            // A bare "*" is a reference point with no time; any other text is matched against the
            // regex.
            if (timeControlText == "*")
            {   // special case, indicates a time less reference point.
                returnedTimeControlParameter = new TimeControlParameter(true);
                return true;
            }

            returnedTimeControlParameter = null;
            Match m = timeParameterRegex_st.Match(timeControlText);
            if (!m.Success) return false;
            if (!int.TryParse(m.Groups["t0"].Value, out time)) return false;
            // The sign is read from the text, not from the value, and applied after minutes and
            // hours are combined. Example: "-1:30" gives -(1*60+30) = -90.
            int sign = m.Groups["t0"].Value.StartsWith("-", StringComparison.Ordinal) ? -1 : 1;
            time = Math.Abs(time);
            string t = m.Groups["t1"].Value;
            if (!string.IsNullOrEmpty(t))
                time = time * 60 + int.Parse(t, System.Globalization.NumberFormatInfo.InvariantInfo);
            t = m.Groups["t2"].Value;
            if (!string.IsNullOrEmpty(t))
                time = time * 60 + int.Parse(t, System.Globalization.NumberFormatInfo.InvariantInfo);
            time *= sign;
            returnedTimeControlParameter = new TimeControlParameter(time, isReferencePoint);
            t = m.Groups["dec"].Value;
            if (!string.IsNullOrEmpty(t))
            {
                int ms = int.Parse(t, System.Globalization.NumberFormatInfo.InvariantInfo);
                // Right-pads the decimals to milliseconds: ".5" gives 500, ".05" gives 50, ".123"
                // gives 123.
                if (t.Length == 1)
                    ms *= 100;
                else if (t.Length == 2)
                    ms *= 10;
                returnedTimeControlParameter.AdditionalMilliseconds = ms;
            }
            return true;
        }

        /// <summary>
        /// Create MDL text version of this time parameter.
        /// </summary>
        internal string Compile(RunContext context, bool ignoreReferencePointSetting = false)
        {
            // Builds "-T" plus an optional '*', then the time in tenths of a second, then the
            // reference point index. AdditionalMilliseconds is dropped: Time 90 gives
            // "-T900,<index>".
            StringBuilder sb = new StringBuilder("-T");
            if (IsReferencePoint && !ignoreReferencePointSetting)
                sb.Append('*');
            int aTime = Time;
            aTime = aTime * 10;
            sb.Append(aTime.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
            sb.Append(',');
            sb.Append(context.TimeReferencePointIndex.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
            if (IsReferencePoint && !ignoreReferencePointSetting)
                context.TimeReferencePointIndex++;
            return sb.ToString();
        }

        #region ICloneable Members

        public TimeControlParameter Clone()
        {
            // Shallow copy; RPointOffsetTime is shared with the clone.
            return (TimeControlParameter)this.MemberwiseClone();
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        #endregion
    }
}

#endregion

#pragma warning restore CS1591
