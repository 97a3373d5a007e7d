/*
 * Reads values out of instrument text output, polls a property until it reaches or leaves a value,
 * and turns instrument text into a boolean. The three wait methods share one loop: read the
 * property, and on a mismatch pump the WPF dispatcher through DoEvents, sleep 500 ms and retry
 * until a DateTime.Now deadline passes. The pumping lets queued dispatcher work on the calling
 * thread run during the wait.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Threading;

namespace Solrato.Platform20.Control.InstrumentManagement
{
    public static class InstrumentHelper
    {
        /// <summary>
        /// Finds the first case-insensitive occurrence of itemId and returns the trimmed text after
        /// it, up to the next newline or the end of the buffer. Example: buffer
        /// "InstrumentId=12\nInstrumentType=X" with itemId "instrumentid=" gives ii 0, then 13,
        /// with the newline at 15, so the result is "12".
        /// </summary>
        internal static bool GetInstrumentOutputItem(string buffer, string itemId, out string result)
        {
            int ii = buffer.IndexOf(itemId, 0, StringComparison.OrdinalIgnoreCase);
            if (ii >= 0 && !string.IsNullOrEmpty(buffer))
            {
                ii = ii + itemId.Length;
                int jj = buffer.IndexOf("\n", ii, StringComparison.CurrentCultureIgnoreCase);
                // No newline after the item means it sits on the last line, so the rest of the
                // buffer is taken.
                if (jj <= 0)
                {
                    jj = buffer.Length;
                }

                result = buffer.Substring(ii, jj - ii);
                result = result.Trim();
                return true;
            }
            else
            {
                result = "";
                return false;
            }
        }

        /// <summary>
        /// Compares with a 0.001 tolerance, so a reading of 25.0004 meets a target of 25.0. A zero
        /// or negative timeout returns false without reading the property, and each miss costs at
        /// least 500 ms.
        /// </summary>
        internal static bool WaitForSingleTarget(int timeoutMilliseconds, Func<float> targetProperty, float targetValue)
        {
            DateTime endTime = DateTime.Now.AddMilliseconds(timeoutMilliseconds);

            while (DateTime.Now < endTime)
            {
                if (!(targetProperty.Invoke().Equals3DigitPrecision(targetValue)))
                {
                    DoEvents();
                    Thread.Sleep(500);
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Loop until target is inactive or timeout
        /// </summary>
        /// <param name="timeoutMilliseconds">In milliseconds</param>
        /// <param name="targetProperty">target</param>
        /// <param name="targetValue">value</param>
        /// <returns>false if timeout</returns>
        public static bool WaitForTarget(int timeoutMilliseconds, Func<object> targetProperty, object targetValue)
        {
            DateTime endTime = DateTime.Now.AddMilliseconds(timeoutMilliseconds);

            while (DateTime.Now < endTime)
            {
                if (!(targetProperty.Invoke().Equals(targetValue)))
                {
                    DoEvents();
                    Thread.Sleep(500);
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Loop until target is NOT equal to the target or timeout
        /// </summary>
        /// <param name="timeoutMilliseconds">In milliseconds</param>
        /// <param name="targetProperty">target</param>
        /// <param name="targetValue">value</param>
        /// <returns></returns>
        internal static bool WaitForNotEqualsTarget(int timeoutMilliseconds, Func<object> targetProperty, object targetValue)
        {
            DateTime endTime = DateTime.Now.AddMilliseconds(timeoutMilliseconds);

            while (DateTime.Now < endTime)
            {
                if (targetProperty.Invoke().Equals(targetValue))
                {
                    DoEvents();
                    Thread.Sleep(500);
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        public static void DoEvents()
        {
            var frame = new DispatcherFrame();

            // Queues ExitFrame at Background priority, so the dispatcher first runs pending
            // higher-priority work such as input and rendering. ExitFrame then ends the nested
            // frame, and PushFrame returns.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                                                     new DispatcherOperationCallback(ExitFrame), frame);

            Dispatcher.PushFrame(frame);
        }

        private static object ExitFrame(object f)
        {
            ((DispatcherFrame)f).Continue = false;
            return null;
        }

        /// <summary>
        /// Matches zero written as one or more '0' digits with an optional 0x prefix, e.g. "0",
        /// "000" or "0x00".
        /// </summary>
        private static Regex _zeroNumberRegex = new Regex(@"\A(0[xX])?0+\z", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
        /// <summary>
        /// Matches a hex digit run with an optional 0x prefix, or a decimal integer with an
        /// optional minus sign. The hex branch needs no prefix, so "ff" also matches.
        /// </summary>
        private static Regex _numericRegex = new Regex(@"\A((0[xX])?[0-9a-fA-F]+|\-?\d+)\z", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);

        public static bool ConvertInstrumentStringToBoolean(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }

            if (text.Equals("True", StringComparison.OrdinalIgnoreCase) || text.Equals("On", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            else if (text.Equals("False", StringComparison.OrdinalIgnoreCase) || text.Equals("Off", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            else
            {
                // this is a numeric number of some sort
                // any number is true except for zero that is false
                if (text.Length > 0)
                {
                    // Zero is tested first because "0" would also match the numeric pattern.
                    if (_zeroNumberRegex.IsMatch(text))
                    {
                        return false;
                    }
                    else if (_numericRegex.IsMatch(text))
                    {
                        return true;
                    }
                }

                // Reached for the empty string and for any text that is neither a keyword nor a
                // number, e.g. "yes".
                throw new ArgumentException(text + " is not a valid boolean", "text");
            }
        }
    }    
}
