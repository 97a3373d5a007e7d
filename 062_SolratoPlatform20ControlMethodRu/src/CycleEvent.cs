using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using Solrato.Platform20.Control.MethodRun.Exceptions;
using Solrato.Platform20.Common;

using System.Globalization;
using Solrato.InstrumentCommunication;


namespace Solrato.Platform20.Control.MethodRun
{
    /// <summary>
    /// Holds a single event from a cycle list, i.e. the 
    /// parsed result of a F-line.
    /// </summary>
    public class CycleEvent
    {
        /// <summary>
        /// Relative delay in milliseconds; -1 marks an event ordered by execution rather than by
        /// time, and Time passes -1 through unchanged instead of dividing it.
        /// </summary>
        private int _timeMilliseconds; // time the event occurs after previous event, starting from 0

        /// <summary>
        /// Time after previous event, in seconds, i.e. TimeInMilliseconds / (float)1000.0
        /// </summary>
        public float Time { get { return (_timeMilliseconds == -1) ? -1 : _timeMilliseconds / (float)1000.0; } }
        /// <summary>
        /// Time after previous event, in milliseconds
        /// </summary>
        public int TimeInMilliseconds { get { return _timeMilliseconds; } }
        /// <summary>
        /// Indicates if the event is timestamped.
        /// </summary>
        public bool IsTimeValid()
        {
            // Zero counts as a valid time; only negative values, such as the -1 marker, mean
            // untimed.
            return _timeMilliseconds >= 0;
        }
        /// <summary>
        /// Id of the event.
        /// </summary>
        public int EventId { get; private set; }
        /// <summary>
        /// Parameters of the event as a text string, in a modified I-schema format .
        /// <para/>
        /// Parameter ids in the value are always lower case.
        /// </summary>
        public string Parameters { get; private set; }
        /// <summary>
        /// Not part of the instrument text, so ToString never writes it out.
        /// </summary>
        internal int InjectionIndex { get; set; }


        /// <summary>
        /// Construct a CycleEvent
        /// </summary>
        /// <param name="timeInMilliseconds">Time after previous event, in milliseconds.</param>
        /// <param name="eventId">Id of the event, enum from IScript instrument control</param>
        /// <param name="parameters">Optional parameter is event-alteration, form depends on event.</param>
        public CycleEvent(int timeInMilliseconds, int eventId, string parameters)
        {
            _timeMilliseconds = timeInMilliseconds;
            EventId = eventId;
            Parameters = parameters;
        }
        /// <summary>
        /// Construct a CycleEvent for an event that does not allow or require any parameters.
        /// </summary>
        /// <param name="timeInMilliseconds">Time after previous event, in milliseconds.  Can be -1 if timing is not valid, i.e., if execution order is used, instead of time based.</param>
        /// <param name="eventId">Id of the event, enum from IScript instrument control</param>
        public CycleEvent(int timeInMilliseconds, int eventId)
            : this(timeInMilliseconds, eventId, "")
        {
        }
        /// <summary>
        /// Construct a new event from the instrument format string
        /// </summary>
        /// <param name="instrumentFormattedEventText">Text from instrument-formatted F-line (including the leading 'F').</param>
        public CycleEvent(string instrumentFormattedEventText)
        {
            if (instrumentFormattedEventText == null)
                throw new ArgumentNullException("instrumentFormattedEventText");

            // The prefix check ignores case, so "f" is accepted as well as "F"; ToString always
            // writes "F" back.
            if (!instrumentFormattedEventText.StartsWith("F", StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid prefix in cycle event: " + instrumentFormattedEventText);

            // Splits on semicolons only; the first field is the delay and the second the event id,
            // and everything after that is a tagged parameter.
            string[] eventData = instrumentFormattedEventText.Substring(1).Split(Common.SemicolonArray);
            // A bare "F" or "F100" has fewer than two fields and is rejected, because both time
            // and id are required.
            if (eventData.Length < 2)
            {
                throw new ArgumentException("Missing cycle event elements: " + instrumentFormattedEventText);
            }
            // F time to wait before executing; event id; params
            if (!int.TryParse(eventData[0], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out _timeMilliseconds))
            {
                throw new ArgumentException("Invalid cycle event time: " + instrumentFormattedEventText);
            }
            int eventIdTry;
            if (!int.TryParse(eventData[1], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out eventIdTry))
            {
                throw new ArgumentException("Invalid cycle event id: " + instrumentFormattedEventText);
            }
            this.EventId = eventIdTry;
            // Each parameter is rebuilt with its tag lower-cased and the rest kept as written, so
            // "P1,2" becomes "p1,2"; this keeps the documented lower-case rule for Parameters.
            StringBuilder parameters = new StringBuilder();
            for (int k = 2; k < eventData.Length; k++)
            {
                // A separator is needed before every parameter after the first; the first one is
                // never preceded by a semicolon.
                if (parameters.Length > 0)  // more than one
                {
                    parameters.Append(";");
                }
                // A trailing semicolon yields an empty field, which fails validation and throws,
                // so "F0;5;" is rejected.
                if (ValidateParameter(eventData[k]))
                {
                    parameters.Append(char.ToLowerInvariant(eventData[k][0]));
                    parameters.Append(eventData[k].Substring(1));
                }
                else
                {
                    throw new ArgumentException("Invalid cycle event paramter: " + eventData[k] + " in: " + instrumentFormattedEventText);
                }
            }
            Parameters = parameters.ToString();
        }


        /// <summary>
        /// Sets time to zero.
        /// </summary>
        internal void ResetEventTime()
        {
            _timeMilliseconds = 0;
        }


        ///<summary>
        ///Prepares a text string argument to events.
        ///Trims the text and replaces semicolons with underscores.
        ///</summary>
        ///<param name="text">text string to be prepared</param>
        ///<returns>prepared string</returns>
        public static string QuoteTextParameter(string text)
        {
            // Null, empty or whitespace-only text all come back as an empty string, never null.
            if (string.IsNullOrWhiteSpace(text))
                return "";
            // Semicolons would split the event text into extra parameters, so they become
            // underscores; for example " a;b " gives "a_b".
            text = text.Trim().Replace(';', '_');
            return text;
        }


        #region Parameter validation
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private static bool ValidateParameter(string parameter)
        {
            // An empty field has no tag character, so it is invalid.
            if (parameter.Length < 1)
                return false;

            // The tag is matched regardless of case; the rest of the field is the value checked
            // below.
            char id = char.ToLowerInvariant(parameter[0]);
            string dataString = parameter.Substring(1);
            switch (id)
            {
                case 'a':   // integer value
                    int valueA;
                    return int.TryParse(dataString, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out valueA);
                case 'b':   // string of 1 to 19 characters
                    // Accepts 1 to 19 characters; "b" alone, with no value, is rejected.
                    return dataString.Length >= 1 && dataString.Length < 20;
                case 'c': // integer array, with a ','
                    // Every comma-separated item must be an integer, so "1,,2" or a trailing comma
                    // fails.
                    return IsValidIntArray(dataString.Split(Common.CommaArray));
                case 'd': // date as floating point double (OADate), within the valid OADate range
                    double oaDate;
                    if (!double.TryParse(dataString, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out oaDate))
                        return false;
                    // FromOADate throws for values outside its range, so parsing alone is not
                    // enough; the result is only used to make that range check.
                    try
                    {
                        DateTime aDate = DateTime.FromOADate(oaDate);
                    }
                    catch (ArgumentException)
                    {
                        return false;
                    }
                    return true;
                case 'e': // up to two integers separated by ':'
                    // "e5" and "e5:30" pass, but "e1:2:3" has three parts and fails.
                    string[] dateTimeStrings = dataString.Split(":".ToCharArray());
                    if (dateTimeStrings.Length > 2)
                        return false;
                    return IsValidIntArray(dateTimeStrings);
                case 'f': // floating point number
                    return Double.TryParse(dataString, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out oaDate);

                case 'h': // integer >= 1
                    int thisInt;
                    // Zero and negative numbers parse but are rejected.
                    if (int.TryParse(dataString, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out thisInt))
                        return thisInt >= 1;
                    return false;
                case 'i':  // inject id 
                    if (dataString.Length < 1)
                        return false;
                    else // can't think of an instrument dependent limit on the string
                        return true;
                case 'o':  //logon message issued by instrument       "SITSERVICE:CHECK ID'S NOW"
                    if (dataString.Length < 1)
                        return false;
                    else
                        return true;
                case 'p':  // positions must be a string
                    if (dataString.Length == 0)
                        return false;
                    else
                        return true;

                case 'q':   // integer for sample size in units of 10^-11 liters
                    return int.TryParse(dataString, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out valueA);

                case 's': // double
                    return double.TryParse(dataString, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out oaDate);
                case 't': //  flush time, float
                    return double.TryParse(dataString, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out oaDate);
                case 'v': // Double array, with a ',' separating entries
                    return IsValidDoubleArray(dataString.Split(Common.CommaArray));
                case 'x': // hex values
                    // Any text is accepted under this tag, including an empty value.
                    return true;
                case 'z': // floating point number, used as a timestamp
                    return double.TryParse(dataString, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out oaDate);
                case '%': // proportion, as an integer
                    return int.TryParse(dataString, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out valueA);

                case '+': // exit code
                    ExitCode exitCode;
                    // Relies on ExitCode.TryParse for the accepted format.
                    return ExitCode.TryParse(dataString, out exitCode);

                case '*': // number of the feedback pump
                    return int.TryParse(dataString, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out valueA);

                // Any tag not listed here, such as 'g' or 'r', makes the whole event invalid.
                default:
                    return false;
            }
        }
        /// <summary>
        /// Checks if the input array of string is convertible into a list of integers.
        /// </summary>
        /// <param name="items">The array of string to be checked.</param>
        /// <returns>
        /// True: The input array of string is convertible into a list of integers.
        /// False: The input array of string is not convertible into a list of integers.
        /// </returns>
        private static bool IsValidIntArray(string[] items)
        {
            int valueA;
            foreach (string item in items)
            {
                if (!int.TryParse(item, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out valueA))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Checks if the input array of string is convertible into a list of double.
        /// </summary>
        /// <param name="items">The array of string to be checked.</param>
        /// <returns>
        /// True: The input array of string is convertible into a list of double.
        /// False: The input array of string is not convertible into a list of double.
        /// </returns>
        private static bool IsValidDoubleArray(string[] items)
        {
            double valueA;
            foreach (string item in items)
            {
                if (!double.TryParse(item, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out valueA))
                    return false;
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Get the value of the single char tagged parameter (e.g., f123)
        /// </summary>
        /// <param name="tag">tag to retrieve, i.e. 'P' for positions</param>
        /// <param name="returnedParameter">Whole retrieved value.</param>
        /// <returns>True: tag retrieved, value set.  False: parameter not found.</returns>
        public bool TryGetTaggedParameter(char tag, out string returnedParameter)
        {
            // add a leading semicolon to avoid a special case for first parameter
            string semiParameters = ";" + Parameters;
            // Searching for ";" plus the tag makes sure only a tag at the start of a parameter
            // matches, so the 'c' inside "b1c2" is not found; the first matching parameter wins.
            int index = semiParameters.IndexOf(";" + tag.ToString(), StringComparison.OrdinalIgnoreCase);
            if (index == -1)
            {
                returnedParameter = "";
                return false;
            }
            // Skips the ";" and the tag character; for "p1;f20.5" and tag 'f' the result is
            // "20.5".
            returnedParameter = semiParameters.Substring(index + 2);
            index = returnedParameter.IndexOf(';');
            if (index >= 0)
                returnedParameter = returnedParameter.Substring(0, index);
            return true;
        }


        /// <summary>
        /// Gets the cycle event's flow cells argument
        /// </summary>
        /// <returns>flow cells that should receive the event</returns>
        /// <exception cref="CycleEventArgumentException">Thrown if c paramter is missing</exception>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public string GetFlowCells()
        {
            string flowCells;
            if (!TryGetTaggedParameter('c', out flowCells))
            {
                // The flow cell parameter is required for callers of this method; use
                // TryGetTaggedParameter when it may be absent.
                throw new CycleEventArgumentException("Missing flow cell parameter for cycle event: " + ToString());
            }
            return flowCells;
        }


        /// <summary>
        /// InjectType for event, can be empty: Runningbuffer or Sample, Wash, or ProbeWash
        /// </summary>
        public string InjectType
        {
            get
            {
                string result;
                if (!TryGetTaggedParameter('i', out result))
                {
                    return "";
                }

                return result;
            }
        }


        /// <summary>
        /// Gets the cycle event's flow rate in the event's argument
        /// </summary>
        /// <returns> flow rate for the event </returns>
        /// <exception cref="CycleEventArgumentException">Thrown if there is no f argument for the event, or it is not a valid number. </exception>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public float GetFlow()
        {
            string flowArgument;
            if (!TryGetTaggedParameter('f', out flowArgument))
            {
                throw new CycleEventArgumentException("Missing flow parameter for cycle event: " + ToString());
            }
            float result;
            // A present but unparsable 'f' value throws, whereas a missing one gives its own
            // message above.
            if (!float.TryParse(flowArgument, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out result))
            {
                throw new CycleEventArgumentException("Invalid flow parameter for cycle event: " + ToString());
            }
            return result;
        }


        /// <summary>
        /// Gets the flow argument of the event, if any.
        /// </summary>
        /// <param name="flowRate">flow rate result, if else</param>
        /// <returns>If the cycle event has a flow argument, set <paramref name="flowRate"/> to it and return true.
        /// If not found, set <paramref name="flowRate"/> to 0 and return false.
        /// </returns>
        public bool TryGetFlow(out float flowRate)
        {
            flowRate = 0;
            string flowArgument;
            if (!TryGetTaggedParameter('f', out flowArgument))
                return false;
            // A missing tag returns false with flowRate at 0, but a malformed value still throws
            // instead of returning false.
            if (!float.TryParse(flowArgument, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out flowRate))
            {
                throw new CycleEventArgumentException("Invalid flow parameter for cycle event: " + ToString());
            }
            return true;
        }

        /// <summary>
        /// Gets the names of all the racks the is is accessing
        /// </summary>
        /// <returns>string of one position: plate1 or tray3plate1</returns>
        public string[] GetRackPositionList()
        {
            var positions = new List<string>();
            // must use string splitting -  Parameters.IndexOf won't work when 'p' is the 1st parameter
            foreach (string parameter in Parameters.Split(Common.SemicolonArray, StringSplitOptions.RemoveEmptyEntries))
            {
                if (parameter.StartsWith("P", StringComparison.OrdinalIgnoreCase))
                {
                    string[] thesePositions = parameter.Substring(1).Split(Common.CommaArray, StringSplitOptions.RemoveEmptyEntries);
                    positions.AddRange(thesePositions);
                }
            }
            return positions.ToArray();
        }

        /// <summary>
        /// Adds an InjectID paramter as a i parameter, if non-null.
        /// If the string contains a semicolon, it is changed to a ?.
        /// </summary>
        public void AddInjectIdIfNotNull(string injectId)
        {
            if (string.IsNullOrWhiteSpace(injectId))
                return;
            // Replaced so a semicolon in the id cannot split it into another parameter.
            if (injectId.IndexOf(';') != -1)
                injectId = injectId.Replace(';', '?');

            var sb = new StringBuilder(Parameters);
            if (sb.Length > 0)
                sb.Append(';');
            // Always appended, even if an 'i' parameter already exists; TryGetTaggedParameter then
            // still returns the earlier one.
            sb.Append('i');
            sb.Append(injectId);
            Parameters = sb.ToString();
        }


        /// <summary>
        /// Prefixes each sample position with the one-based tray number, so with trayIndex 0 the
        /// position "plate1" becomes "T1PLATE1"; reagent station and running buffer positions are
        /// left without a prefix.
        /// </summary>
        internal void UpdateRackPositionsWithTrayIndex(RackManager rackManager, int trayIndex)
        {
            // Without a hotel the positions are left exactly as they are.
            if (!rackManager.UseHotel)
                return;

            var newParameters = new StringBuilder();
            // Empty entries are kept here, unlike GetRackPositionList, so the parameter count
            // stays the same apart from the separators.
            foreach (string parameter in Parameters.Split(Common.SemicolonArray))
            {
                if (newParameters.Length > 0)
                {
                    newParameters.Append(";");
                }
                if (parameter.StartsWith("P", StringComparison.OrdinalIgnoreCase))
                {
                    newParameters.Append("p");
                    bool isAfterFirstPosition = false;
                    foreach (string position in parameter.Substring(1).Split(Common.CommaArray))
                    {
                        if (isAfterFirstPosition)
                        {
                            newParameters.Append(",");
                        }
                        if (!rackManager.IsReagentStationPosition(position, false) && !RackManager.IsRunningBufferPosition(position))
                        {
                            newParameters.Append("T");
                            newParameters.Append(trayIndex + 1);
                        }
                        // Positions are upper-cased even when no tray prefix is added.
                        newParameters.Append(position.ToUpperInvariant());
                        isAfterFirstPosition = true;
                    }
                }
                else
                {
                    newParameters.Append(parameter);
                }
            }
            Parameters = newParameters.ToString();
        }


        /// <summary>
        /// Text of event in instrument format
        /// </summary>
        public override string ToString()
        {
            var text = new StringBuilder("F");
            text.Append(_timeMilliseconds);
            text.Append(";");
            text.Append(EventId);
            // Empty or whitespace Parameters are left out together with their separator, so the
            // result parses back through the text constructor.
            if (!string.IsNullOrWhiteSpace(Parameters))
            {
                text.Append(";");
                text.Append(Parameters);
            }
            return text.ToString();
        }
    }
}
