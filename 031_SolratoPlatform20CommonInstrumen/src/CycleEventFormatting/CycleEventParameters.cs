using Solrato.InstrumentCommunication;
using Solrato.Platform20.Common.Instrument.Properties;
using Solrato.Platform20.Control.Comp;
using Solrato.Platform20.DAL.Entity.Models;
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Solrato.Platform20.Common.Instrument.CycleEventFormatting
{
	/// <summary>
	/// The parameters to CycleEvent.EventParameters must follow "field" convention.
	/// Each field starts with one letter followed by its value.
	/// Fields are separated by a semicolon.
	/// </summary>
	public class CycleEventParameters
	{
		/// <summary>
		/// Only the row (group 2) and the column (group 3) are used; a leading P- or T-number is
		/// matched and dropped, so "T2R1A3" and "R1A3" give the same name.
		/// </summary>
		private static readonly Regex PositionRegex = new Regex(@"^([PT]\d+)?R([12])([A-Z]\d+)", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
		private static readonly char[] SemicolonArray = ";".ToCharArray();
		private static readonly char[] CommaOrSemicolonArray = ",;".ToCharArray();

		/// <summary>
		/// Counts how many position fields have been assigned, across every P field of the event,
		/// so a second P field continues at Position2 or Position3 and never restarts at Position1.
		/// </summary>
		private int _lastAssignedPosition;
		/// <summary>
		/// Kept nullable so a missing Q field stays apart from a Q that failed to parse; both read
		/// as -1 through Quality, but only a parsed value sets IsQualityAvailable.
		/// </summary>
		private int? _quality;

		/// <summary>
		/// Was bad parameter detected while parsing?
		/// </summary>
		public bool BadParameterDetected { get; private set; }

		/// <summary>
		/// Event Id. This property will only be set if you use the constructor for ICycleEvent.
		/// </summary>
		public CycleEventId EventId { get; private set; }

		/// <summary>
		/// Is this a reduced view of the data or a full view?
		/// </summary>
		public int FormatHint { get; set; } = -1;

		/// <summary>
		/// Buffer to use
		/// </summary>
		public string BufferId { get; private set; } = Resources.CycleEventParameters_NA;

		/// <summary>
		/// A value having multiple meanings
		/// </summary>
		public bool BooleanValue { get; private set; }

		/// <summary>
		/// Delay time in milliseconds
		/// </summary>
		public int DelayInMilliseconds { get; private set; } = -1;

		/// <summary>
		/// Flow cells to use
		/// </summary>
		public string FlowCell { get; private set; } = Resources.CycleEventParameters_NA;

		/// <summary>
		/// The time of this event
		/// </summary>
		public DateTime Timestamp { get; private set; } = DateTime.MinValue;

		/// <summary>
		/// The exit code of the command
		/// </summary>
		public string ExitCode { get; private set; } = Resources.CycleEventParameters_NA;

		/// <summary>
		/// Flow rate in ml/min
		/// </summary>
		public double FlowRate { get; private set; } = -1;

		/// <summary>
		/// Inject Identifier
		/// </summary>
		public string InjectId { get; private set; } = Resources.CycleEventParameters_NA;

		/// <summary>
		/// Spot where the molecule can react with the surface
		/// </summary>
		public string Spot { get; private set; } = Resources.CycleEventParameters_NA;

		/// <summary>
		/// First position
		/// </summary>
		public string Position1 { get; private set; } = Resources.CycleEventParameters_NA;

		/// <summary>
		/// Second position, only used for ValvePositions type parameters
		/// </summary>
		public string Position2 { get; private set; } = Resources.CycleEventParameters_NA;

		/// <summary>
		/// Third position, only used for ValvePositions type parameters
		/// </summary>
		public string Position3 { get; private set; } = Resources.CycleEventParameters_NA;

		/// <summary>
		/// Time in seconds
		/// </summary>
		public int TimeInSeconds { get; private set; } = -1;

		/// <summary>
		/// Temperature in degree Celsius
		/// </summary>
		public double Temperature { get; private set; } = -1d;

		/// <summary>
		/// Volume in microliters as a comma separated list
		/// </summary>
		public string Volume { get; private set; } = Resources.CycleEventParameters_NA;

		/// <summary>
		/// Optionally, total volume in microliters
		/// </summary>
		public string TotalVolume { get; private set; } = Resources.CycleEventParameters_NA;

		/// <summary>
		/// Text to be output on V7
		/// </summary>
		public string Text { get; private set; } = Resources.CycleEventParameters_NA;

		/// <summary>
		/// Second string of text, used for placing numbers on plot indications, sensor states, etc.
		/// </summary>
		public string Text2 { get; private set; } = Resources.CycleEventParameters_NA;

		/// <summary>
		/// Frequency
		/// </summary>
		public double Frequency { get; private set; } = -1d;

		/// <summary>
		/// Percentage to dilute analyte
		/// </summary>
		public int Percent { get; private set; } = -1;

		/// <summary>
		/// Steps to get to the first tray position on the tray Z axis
		/// </summary>
		public int ZSteps { get; private set; } = -1;

		/// <summary>
		/// Steps to get to the first tray position on the tray R-axis
		/// </summary>
		public int RSteps { get; private set; } = -1;

		/// <summary>
		/// The tray number and position number flattened to a single number.
		/// </summary>
		/// <remarks>
		/// Parameter H.
		/// </remarks>
		public int HotelPosition { get; private set; } = -1;

		/// <summary>
		/// Quality from 0 to 100
		/// </summary>
		public int Quality => _quality ?? -1;
		/// <summary>
		/// Returns true if value is N/A
		/// </summary>
		private static bool IsNa(string value)
		{
			// Availability is judged by text equality with the N/A resource, so a field whose
			// logged value happens to equal that text also reads as not available.
			return value.Equals(Resources.CycleEventParameters_NA, StringComparison.OrdinalIgnoreCase);
		}

		#region Properties

		/// <summary>
		/// Is Text not N/A
		/// </summary>
		public bool IsTextAvailable => !IsNa(Text);


		/// <summary>
		/// Is Text2 not N/A
		/// </summary>
		public bool IsText2Available => !IsNa(Text2);

		/// <summary>
		/// Is ExitCode not N/A
		/// </summary>
		public bool IsExitCodeAvailable => !IsNa(ExitCode);

		/// <summary>
		/// Is FlowCell not N/A
		/// </summary>
		public bool IsFlowCellAvailable { get; private set; }

		/// <summary>
		/// Are there multiple flow cells?
		/// </summary>
		public bool IsMultipleFlowCellsAvailable { get; private set; }

		/// <summary>
		/// Is Position1 not N/A
		/// </summary>
		public bool IsPosition1Available => !IsNa(Position1);

		/// <summary>
		/// Is Position2 not N/A
		/// </summary>
		public bool IsPosition2Available => !IsNa(Position2);

		/// <summary>
		/// Is Position3 not N/A
		/// </summary>
		public bool IsPosition3Available => !IsNa(Position3);

		/// <summary>
		/// Is InjectId not N/A
		/// </summary>
		public bool IsInjectIdAvailable => !IsNa(InjectId);

		/// <summary>
		/// Is Quality not N/A
		/// </summary>
		public bool IsQualityAvailable => _quality.HasValue;

		/// <summary>
		/// Is Spot not N/A
		/// </summary>
		public bool IsSpotAvailable => !IsNa(Spot);

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor for CycleEvent
		/// </summary>
		public CycleEventParameters(ICycleEventReadOnly cycleEvent)
		{
			if (cycleEvent == null)
			{
				throw new ArgumentNullException(nameof(cycleEvent));
			}

			EventId = (CycleEventId) cycleEvent.EventId;
			// Empty entries are dropped, so ";;" or a trailing semicolon adds no bad-parameter
			// flag; a null EventParameters throws here.
			string[] parameters = cycleEvent.EventParameters.Split(SemicolonArray, StringSplitOptions.RemoveEmptyEntries);
			foreach (string parameter in parameters)
			{
				// Fields are applied in order, so a repeated letter overwrites the earlier value,
				// except X (fills Text, then Text2) and P (fills positions in sequence).
				ParseParameter(parameter);
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public CycleEventParameters()
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Parse model parameter
		/// </summary>
		public void ParseParameter(string parameter)
		{
			// Unreachable from the constructor, which removes empty entries; it guards direct
			// calls with an empty string. A null parameter throws instead.
			if (parameter.Length < 1)
			{
				BadParameterDetected = true;
				return;
			}

			// The field letter is always exactly one character; everything after it is the value,
			// and may be empty.
			string value = parameter.Substring(1);
			switch (char.ToUpperInvariant(parameter[0]))
			{
				case 'A':
					DelayInMilliseconds = ParseInteger(value);
					break;

				case 'B':
					BufferId = value;
					break;

				case 'C':
					FlowCell = FormatFlowCells(value);
					break;

				case 'D':
					Timestamp = FormatTimestamp(value);
					break;

				case 'E':
					// E and + both write ExitCode, so whichever comes later in the string wins.
					ExitCode = FormatOs9ExitCode(value);
					break;

				case 'F':
					FlowRate = ParseDouble(value);
					break;

				case 'H':
					HotelPosition = ParseInteger(value);
					break;

				case 'I':
					InjectId = value;
					break;

				case 'L':
					// Any value other than exactly "0" counts as true, including an empty value.
					BooleanValue = !value.Equals("0");
					break;

				case 'M':
					ParsePositionMovement(value);
					break;

				case 'O':
					Spot = value;
					break;

				case 'P':
					ParsePositions(value);
					break;

				case 'Q':
					_quality = ParseNullableInteger(value);
					break;

				case 'S':
					TimeInSeconds = ParseInteger(value);
					break;

				case 'T':
					Temperature = ParseDouble(value);
					break;

				case 'V':
					ParseVolumeList(value);
					break;

				case 'X':
					ParseText(value);
					break;

				case 'Z':
					Frequency = ParseDouble(value);
					break;

				case '%':
					Percent = ParseInteger(value);
					break;

				case '+':
					ExitCode = ParseExitCode(value);
					break;

				case '*':
					FormatHint = ParseInteger(value);
					break;

				default:
					BadParameterDetected = true;
					break;
			}
		}

		/// <summary>
		/// Replace all important characters in the value string with corresponding tag.
		/// Tags : <p>
		/// %s% = semicolons</p><p>
		/// %q% = quotes - Double quote character</p><p>
		/// %c% = comma character used in MT data storage.</p>
		/// This way we can show exact value that is held by the app to the instrument engineers.
		/// </summary>
		public static string Unquote(string value)
		{
			if (value.IndexOf('%') == -1)
			{
				return value;
			}

			value = value.Replace("%s%", ";");
			value = value.Replace("%q%", "\"");
			return value.Replace("%c%", ",");
		}

		private string FormatFlowCells(string value)
		{
			if (string.IsNullOrWhiteSpace(value))
			{
				BadParameterDetected = true;
				return Resources.CycleEventParameters_NA;
			}

			IsFlowCellAvailable = true;
			IsMultipleFlowCellsAvailable = value.IndexOf(',') >= 0;
			// The comma separator is swapped for the current culture's list separator, so "1,2"
			// shows as "1;2" on cultures whose separator is a semicolon.
			return value.Replace(",", CultureInfo.CurrentCulture.TextInfo.ListSeparator);
		}

		private void ParsePositionMovement(string value)
		{
			string[] steps = value.Split(CommaOrSemicolonArray);
			RSteps = ParseInteger(steps[0]);
			if (steps.Length >= 2)
			{
				ZSteps = ParseInteger(steps[1]);
			}
			// Exactly two numbers (R then Z) are expected; one value sets only RSteps and three or
			// more use the first two, but both cases are flagged.
			if (steps.Length != 2)
			{
				BadParameterDetected = true;
			}
		}

		private string ParseExitCode(string value)
		{
			ExitCode exitCode;
			if (Solrato.InstrumentCommunication.ExitCode.TryParse(value, out exitCode))
			{
				return exitCode.ToString();
			}
		
			BadParameterDetected = true;
			return Resources.CycleEventParameters_NA;
		}

		private void ParseVolumeList(string value)
		{
			if (string.IsNullOrWhiteSpace(value))
			{
				BadParameterDetected = true;
				Volume = Resources.CycleEventParameters_NA;
				TotalVolume = Resources.CycleEventParameters_NA;
				return;
			}

			string[] values = value.Split(CommaOrSemicolonArray, StringSplitOptions.RemoveEmptyEntries);

			double actual;
			StringBuilder x = new StringBuilder();
			// Two values mean "volume, total volume"; one or three or more values are all treated
			// as volumes with no total, so a single value leaves TotalVolume as N/A.
			switch (values.Length)
			{
				case 0:
					Volume = Resources.CycleEventParameters_NA;
					TotalVolume = Resources.CycleEventParameters_NA;
					BadParameterDetected = true;
					return;

				case 2:
					if (double.TryParse(values[0], NumberStyles.Float, NumberFormatInfo.InvariantInfo, out actual))
					{
						// Parsed invariantly but shown in the current culture with at most one
						// decimal: "12.34" becomes "12.3" in en-US or "12,3" in de-DE.
						x.AppendFormat(CultureInfo.CurrentCulture, "{0:0.#}", actual);
					}
					else
					{
						BadParameterDetected = true;
						// An unparseable entry is kept as its raw text so the report still shows
						// what was logged.
						x.Append(values[0]);
					}
					Volume = x.ToString();

					x = new StringBuilder();
					if (double.TryParse(values[1], NumberStyles.Float, NumberFormatInfo.InvariantInfo, out actual))
					{
						x.AppendFormat(CultureInfo.CurrentCulture, "{0:0.#}", actual);
					}
					else
					{
						BadParameterDetected = true;
						x.Append(values[1]);
					}
					TotalVolume = x.ToString();
					break;

				default:
					x = new StringBuilder();
					foreach (string v in values)
					{
						if (x.Length > 0)
						{
							x.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator);
						}

						if (double.TryParse(v, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out actual))
						{
							x.AppendFormat(CultureInfo.CurrentCulture, "{0:0.#}", actual);
						}
		
						else
						{
							BadParameterDetected = true;
							x.Append(v);
						}
					}
					Volume = x.ToString();


					TotalVolume = Resources.CycleEventParameters_NA;
					break;
			}
		}

		private void ParseText(string value)
		{
			// Only two X fields are kept: the first goes to Text, the second to Text2, and any
			// further X fields are ignored.
			if (!IsTextAvailable)
			{
				Text = Unquote(value);
				return;
			}
		
			if (!IsText2Available)
			{
				Text2 = Unquote(value);
			}
		}

		private int ParseInteger(string value)
		{
			int result;
			if (int.TryParse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out result))
			{
				return result;
			}
		
			BadParameterDetected = true;
			return -1;
		}

		private int? ParseNullableInteger(string value)
		{
			int result;
			if (int.TryParse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out result))
			{
				return result;
			}
		
			BadParameterDetected = true;
			return null;
		}

		private void AssignNextPosition(string position)
		{
			if (string.IsNullOrWhiteSpace(position))
			{
				BadParameterDetected = true;
				position = Resources.CycleEventParameters_NA;
			}

			// The post-increment means the first call fills Position1; from the fourth position
			// on, values are appended to Position3 joined by the list separator.
			switch (_lastAssignedPosition++)
			{
				case 0:
					Position1 = position;
					break;
				case 1:
					Position2 = position;
					break;
				case 2:
					Position3 = position;
					break;
				default:
					Position3 = Position3 + CultureInfo.CurrentCulture.TextInfo.ListSeparator + position;
					break;
			}
		}

		/// <summary>
		/// Returns a formatted string for the position.
		/// </summary>
		public static string GeneratePositionName(string position)
		{
			// Ensure uppercase
			position = position.ToUpperInvariant();

			// Replace BUFFER and S1 with more descriptive text
			if (position.Equals("BUFFER", StringComparison.OrdinalIgnoreCase))
			{
				position = "Buffer";
			}
			// Applied after the uppercase step, so "buffer" and "s1" are matched whatever their
			// case in the log.
			if (position.Equals("S1", StringComparison.OrdinalIgnoreCase))
			{
				position = "Reagent bottle";
			}

			// Replace R1X1 and others
			Match match = PositionRegex.Match(position);
			if (!match.Success)
			{
				return position;
			}
			string row = match.Groups[2].Value;
			string column = match.Groups[3].Value.ToUpper(CultureInfo.CurrentCulture);
			// Group 2 is limited to 1 or 2 by the pattern, so anything other than "1" is the right
			// plate.
			return row == "1"
					? "left plate " + column
					: "right plate " + column;
		}

		private void ParsePositions(string value)
		{
			string[] positions = value.Split(',');
			foreach (string position in positions)
			{
				// An empty entry, such as "A1,,B2", still takes a position slot: it is named N/A
				// and flags the value as bad.
				AssignNextPosition(GeneratePositionName(position));
			}
		}

		private double ParseDouble(string value)
		{
			double result;
			if (double.TryParse(value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out result))
			{
				return result;
			}

			BadParameterDetected = true;
			return -1;
		}

		private DateTime FormatTimestamp(string value)
		{
			double oaTime;
			if (!double.TryParse(value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out oaTime))
			{
				BadParameterDetected = true;
				return DateTime.MinValue;
			}

			// The value is an OLE Automation date (days since 1899-12-30, with a fraction for the
			// time). DateTime.FromOADate throws if the value lies outside its range.
			return DateTime.FromOADate(oaTime);
		}

		/// <summary>
		/// Format OS9 exit codes as "quotient:remainder" of the division by 256.
		/// A zero exit code is returned as "0".
		/// </summary>
		internal string FormatOs9ExitCode(string os9ExitCode)
		{
			int os9ExitCodeAsInt;
			if (!int.TryParse(os9ExitCode, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out os9ExitCodeAsInt))
			{
				BadParameterDetected = true;
				return $"{Resources.CycleEventParameters_BadValue}:{os9ExitCode}";
			}

			if (os9ExitCodeAsInt == 0)
			{
				return "0"; // entirely
			}

			// Integer division truncates toward zero; 518 gives "2:6". A negative code gives a
			// non-positive quotient and remainder, e.g. -10 gives "0:-10".
			int quotient = os9ExitCodeAsInt / 256;
			int remainder = os9ExitCodeAsInt - quotient * 256;

			return string.Format(NumberFormatInfo.CurrentInfo, "{0}:{1}", quotient, remainder);
		}

		/// <summary>
		/// Formats the time in seconds from Control equipment into a string that can be rendered
		/// in Run Report.
		/// </summary>
		public static string FormatTimeInSeconds(int timeInSeconds)
		{
			if (timeInSeconds < 0)
			{
				return Resources.CycleEventParameters_NA;
			}

			TimeSpan timeSpan = TimeSpan.FromSeconds(timeInSeconds);

			// Below one hour only minutes and seconds are shown: 125 gives "2:05", while 3725
			// gives "1:02:05". Hours are never wrapped into days.
			if (timeInSeconds < 3600)
			{
				return string.Format(CultureInfo.CurrentCulture, "{0}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
			}

			return string.Format(CultureInfo.CurrentCulture, "{0}:{1:00}:{2:00}", Math.Floor(timeSpan.TotalHours), timeSpan.Minutes, timeSpan.Seconds);
		}

		#endregion
	}
}
