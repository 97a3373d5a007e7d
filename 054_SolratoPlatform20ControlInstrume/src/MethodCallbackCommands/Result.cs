/*
 * Serves report expressions with data taken from one run. The constructor copies the run's
 * environment variables, report point table and per-cycle event logs into local tables. The public
 * callbacks each take an evaluator and a TokenArray of arguments and answer with a Token. Each
 * callback checks and converts its arguments, then hands off to a typed helper. Bad input comes
 * back as error or NA tokens rather than exceptions, except for null arguments. Cycle numbers are
 * one-based and index event logs stored in ascending cycle order, while the int and string
 * overloads throw RtfReportException on a bad cycle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.Export;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Text.RTFReportGenerator;
using Solrato.Platform20.Common.Expressions;
using System.Text;

namespace Solrato.Platform20.Control.InstrumentManagement.MethodCallbackCommands
{
	public class Result : IResult
	{
		#region Constants

		/// <summary>
		/// Names of entries in _applicationDataItems; a Wiz stream is preferred when present, and
		/// the Application stream of the same role is the fallback.
		/// </summary>
		private const string WizardresultsStreamname = "WizResults";
		private const string ApplicationresultsStreamname = "ApplicationResults";
		private const string WizardparametersStreamname = "WizParameters";
		private const string ApplicationtemplateStreamname = "ApplicationTemplate";

		#endregion

		#region Fields

		/// <summary>
		/// Environment values keyed ignoring case, so "abc" and "ABC" find the same entry.
		/// </summary>
		private readonly Hashtable _environmentHashtable;
		/// <summary>
		/// Tags read by GetFileTag, each either a bare name or a name=value pair.
		/// </summary>
		private StringCollection _fileTags;

		/// <summary>
		/// One CycleEventLog per cycle, sorted by cycle number, so cycle n sits at index n - 1.
		/// </summary>
		private ArrayList _cycleEventLogs;
		/// <summary>
		/// Keyed by stream name; each item's Data is searched by bag\key paths.
		/// </summary>
		private readonly Dictionary<string, ApplicationDataItem> _applicationDataItems;

		private Run _run;
		#endregion

		#region Construction, Initialization

		/// <summary>
		/// New instance with specified results
		/// </summary>
		/// <param name="run"></param>
		/// <exception cref="ArgumentNullException"></exception>
		public Result(Run run)
		{
			if (run == null)
			{
				throw new ArgumentNullException("run");
			}

			ReportPointTable = new ReportPointTable();
			_fileTags = new StringCollection();
			_environmentHashtable = new Hashtable(StringComparer.OrdinalIgnoreCase);
			_cycleEventLogs = new ArrayList();
			_applicationDataItems = new Dictionary<string, ApplicationDataItem>();
			AreaPointTable = new ReportPointTable();


			_run = run;
			// Clear empties the collections just created and replaces ReportPointTable, then the
			// three loaders fill the tables from _run.
			Clear();
			LoadEnvironment();
			LoadReportPointTable();
			LoadCycleEventLogs();
		}
		#endregion

		#region Public properties

		public ReportPointTable AreaPointTable { get; set; }

		public ReportPointTable ReportPointTable { get; set; }

		public StringCollection FileTags
		{
			get
			{
				return _fileTags;
			}
		}
		#endregion

		#region Public methods
		
		/// <summary>
		/// Accepts (bag, item), read from WizParameters if present else ApplicationTemplate, or
		/// (stream, bag, item); e.g. ("S","B","K") looks up B\K in stream S.
		/// </summary>
		public Token GetBagItem(ExpressionEvaluator caller, TokenArray parameterArray)
		{
			if (parameterArray == null)
			{
				throw new ArgumentNullException("parameterArray");
			}

			int startArgIndex = 0;
			string applicationDataStreamName;

			// If there is a full set of parameters, peek at the first one to see if it is a stream name.

			if (parameterArray.Count == 2)
			{
				applicationDataStreamName = _applicationDataItems.ContainsKey(WizardparametersStreamname)
					? WizardparametersStreamname
					: ApplicationtemplateStreamname;
			}
			else if (parameterArray.Count == 3)
			{
				startArgIndex = 1;
				if (!parameterArray[0].TryGetString(out applicationDataStreamName))
				{
					return parameterArray[0].GetErrorToken();
				}
			}
			else
			{
				// Any other count, including fewer than two, gets the too-many-parameters token
				// with 3 as the limit.
				return parameterArray.GetTooManyParametersToken(3);
			}

			// Now the bag name and item name

			string bag;
			if (!parameterArray[startArgIndex].TryGetString(out bag))
			{
				// Returns the argument token itself here, unlike the stream-name check above,
				// which returns its error token.
				return parameterArray[startArgIndex];
			}

			string item;
			if (!parameterArray[startArgIndex + 1].TryGetString(out item))
			{
				return parameterArray[startArgIndex + 1];
			}

			return GetBagItem(applicationDataStreamName, bag, item);
		}

		/// <summary>
		/// Builds the path bag\key, e.g. bag "B" and key "K" give B\K. An unknown stream gives an
		/// error token, a missing path gives #NA, and otherwise the stored Token is returned.
		/// </summary>
		public Token GetBagItem(string applicationDataStreamName, string bagName, string keyName)
		{
			if (!_applicationDataItems.ContainsKey(applicationDataStreamName))
			{
				return new Token(ExpressionEvaluatorExceptionType.InvalidParameterValue,
					"Could not find data stream '" + applicationDataStreamName + "'");
			}

			var adi = _applicationDataItems[applicationDataStreamName];
			var bagItemName = new StringBuilder(bagName);
			bagItemName.Append("\\");
			bagItemName.Append(keyName);

			var pathName = bagItemName.ToString();
			if (adi.Data.ContainsPath(pathName))
			{
				return adi.Data.GetResultItem(pathName).Value;
			}

			return Token.CreateNA("#NA");
		}

		/// <summary>
		/// Reads the cycle as an integer in the caller's number format and the event id as a number
		/// or enum name, then counts that event in the cycle's log.
		/// </summary>
		public Token GetCycleEventCount(ExpressionEvaluator caller, TokenArray parameterArray)
		{
			if (caller == null)
			{
				throw new ArgumentNullException("caller");
			}

			if (parameterArray == null)
			{
				throw new ArgumentNullException("parameterArray");
			}

			int cycle;
			if (!parameterArray[0].TryGetInteger(out cycle, caller.NumberFormat))
			{
				return parameterArray[0].GetErrorToken();
			}

			Token eventIdToken = DecodeCycleEventId(caller, parameterArray[1]);
			if (eventIdToken.IsError())
			{
				return eventIdToken;
			}

			// The decoded token was built from an int, so the cast back loses nothing.
			int eventId = (int)eventIdToken.GetNumber(null);

			// Default
			return GetCycleEventCountToken(cycle, eventId);
		}

		/// <summary>
		/// Typed entry point for direct callers; the error token from an out-of-range cycle fails
		/// TryGetInteger and becomes an RtfReportException.
		/// </summary>
		public int GetCycleEventCount(int cycle, int eventId)
		{
			int result;
			if (GetCycleEventCountToken(cycle, eventId).TryGetInteger(out result))
			{
				return result;
			}

			throw new RtfReportException(RtfReportExceptionType.InvalidCycleNumber);
		}

		/// <summary>
		/// Takes (cycle, eventId, parameter) or (cycle, eventId, index, parameter); the parameter
		/// is always the last argument, and the index stays 1 unless four arguments are given.
		/// </summary>
		public Token GetCycleEventParameter(ExpressionEvaluator caller, TokenArray parameterArray)
		{
			if (caller == null)
			{
				throw new ArgumentNullException("caller");
			}

			if (parameterArray == null)
			{
				throw new ArgumentNullException("parameterArray");
			}

			if (parameterArray.Count > 4)
			{
				return parameterArray.GetTooManyParametersToken(4);
			}

			int cycle;
			if (!parameterArray[0].TryGetInteger(out cycle, caller.NumberFormat))
			{
				return parameterArray[0].GetErrorToken();
			}

			int eventId;
			Token eventIdToken = DecodeCycleEventId(caller, parameterArray[1]);
			if (!eventIdToken.TryGetInteger(out eventId))
			{
				return eventIdToken.GetErrorToken();
			}

			int eventIndex = 1;
			if (parameterArray.Count == 4 && !parameterArray[2].TryGetInteger(out eventIndex, caller.NumberFormat))
			{
				return parameterArray[2].GetErrorToken();
			}

			string parameterValue;
			// Reads the last argument: index 2 with three arguments, index 3 with four.
			if (!parameterArray[parameterArray.Count - 1].TryGetString(out parameterValue, caller.NumberFormat))
			{
				return parameterArray[parameterArray.Count - 1].GetErrorToken();
			}

			// Trim the parameter in case original parameter is like " N"
			parameterValue = parameterValue.Trim();

			// A single character is used directly as the parameter id. A longer name is parsed as
			// a CycleEventParameter ignoring case, and its underlying value is cast to char, so
			// the enum values act as id characters.
			char eventParameterId;
			if (parameterValue.Length > 1)
			{
				CycleEventParameter cycleEventParameter;
				if (Enum.TryParse(parameterValue, true, out cycleEventParameter))
				{
					eventParameterId = (char)cycleEventParameter;
				}
				else
				{
					return new Token(ExpressionEvaluatorExceptionType.InvalidParameterValue,
						"Invalid cycle event parameter '" + parameterValue + "'");
				}
			}
			else
			{
				eventParameterId = parameterValue[0];
			}

			//default
			return GetCycleEventParameterToken(cycle, eventId, eventIndex, eventParameterId, caller.NumberFormat);
		}

		/// <summary>
		/// Direct-call variant that throws for a cycle outside 1..count and returns the log's raw
		/// string.
		/// </summary>
		public string GetCycleEventParameter(int cycle, int eventId, int eventIndex, char parameterId)
		{
			// Check that cycle number is valid.
			if (cycle < 1 || cycle > _cycleEventLogs.Count)
			{
				throw new RtfReportException(RtfReportExceptionType.InvalidCycleNumber);
			}

			return ((CycleEventLog)_cycleEventLogs[cycle - 1]).GetEventParameter(eventId, eventIndex, parameterId);
		}

		/// <summary>
		/// Takes a name and an optional boolean. The exact, case-sensitive name Cycles returns the
		/// run's cycle count as text before the table is consulted.
		/// </summary>
		public Token GetEnv(ExpressionEvaluator caller, TokenArray parameterArray)
		{
			if (caller == null)
			{
				throw new ArgumentNullException("caller");
			}

			if (parameterArray == null)
			{
				throw new ArgumentNullException("parameterArray");
			}

			var nArgs = parameterArray.Count;
			if (nArgs > 2)
			{
				return parameterArray.GetTooManyParametersToken(2);
			}

			string item;
			if (!parameterArray[0].TryGetString(out item, caller.NumberFormat))
			{
				return parameterArray[0].GetErrorToken();
			}

			if (item == "Cycles")
			{
				return new Token(_run.Cycles.Count.ToString(CultureInfo.InvariantCulture));
			}

			if (!_environmentHashtable.ContainsKey(item))
			{
				// If the item isn't there, return an na
				return Token.CreateNA(item);
			}

			var value = (String)_environmentHashtable[item];
			double d;

			// With a second argument of true the raw string is returned. Otherwise a value that
			// parses as a float in the caller's format becomes a number, e.g. "1.5" gives 1.5,
			// while "abc" stays text.
			if (nArgs == 2)
			{
				bool asString;
				if (!parameterArray[1].TryGetBoolean(out asString))
				{
					return parameterArray[1].GetErrorToken();
				}

				if (asString)
				{
					return new Token(value);
				}
			}

			if (double.TryParse(value, NumberStyles.Float, caller.NumberFormat, out d))
			{
				return new Token(d);
			}

			return new Token(value);
		}

		/// <summary>
		/// Scans tags in order and returns the first match. A bare tag equal to the name gives
		/// true, and a name=value tag gives its value as a number or text; e.g. tag "Mode = 2" with
		/// name "mode" gives 2. No match gives false.
		/// </summary>
		public Token GetFileTag(ExpressionEvaluator caller, TokenArray parameterArray)
		{
			if (caller == null)
			{
				throw new ArgumentNullException("caller");
			}

			if (parameterArray == null)
			{
				throw new ArgumentNullException("parameterArray");
			}

			string item;
			if (!parameterArray[0].TryGetString(out item, caller.NumberFormat))
			{
				return parameterArray[0].GetErrorToken();
			}

			foreach (var tag in _fileTags)
			{
				// There is no value
				if (string.Equals(item, tag, StringComparison.OrdinalIgnoreCase))
				{
					return new Token(true);
				}

				// There should be a value
				var eqPos = tag.IndexOf('=');
				// eqPos > 0 skips tags that begin with '=', since they have no name part.
				if (eqPos > 0 && string.Equals(item, tag.Substring(0, eqPos).Trim(), StringComparison.OrdinalIgnoreCase))
				{
					var value = tag.Substring(eqPos + 1).Trim();
					double d;
					if (double.TryParse(value, NumberStyles.Float, caller.NumberFormat, out d))
					{
						return new Token(d);
					}

					return new Token(value);
				}
			}

			// It isn't there
			return new Token(false);
		}

		/// <summary>
		/// Expects (bag, item) and always reads WizResults when that stream exists, else
		/// ApplicationResults; unlike GetBagItem, it takes no stream-name argument.
		/// </summary>
		public Token GetResultBagItem(ExpressionEvaluator caller, TokenArray parameterArray)
		{
			if (parameterArray == null)
			{
				throw new ArgumentNullException("parameterArray");
			}

			const int paramIndex = 0;

			string applicationDataStreamName = _applicationDataItems.ContainsKey(WizardresultsStreamname)
				? WizardresultsStreamname
				: ApplicationresultsStreamname;

			// Now the bag name and item name

			string bag;
			if (!parameterArray[paramIndex].TryGetString(out bag))
			{
				return parameterArray[paramIndex].GetErrorToken();
			}

			string item;
			if (!parameterArray[paramIndex + 1].TryGetString(out item))
			{
				return parameterArray[paramIndex + 1].GetErrorToken();
			}

			return GetBagItem(applicationDataStreamName, bag, item);
		}

		/// <summary>
		/// Looks up run metadata by key ignoring case, and the first match wins. A value with
		/// ValueType 1 that parses as an invariant-culture float becomes a number, e.g. "2.5"; any
		/// other value stays text. RunningBuffer is checked only after the metadata, so a metadata
		/// entry with that key takes precedence.
		/// </summary>
		public Token GetRunData(ExpressionEvaluator caller, TokenArray parameterArray)
		{
			if (parameterArray == null)
			{
				throw new ArgumentNullException("parameterArray");
			}

			var errorToken = parameterArray[0];
			string key;
			if (!parameterArray[0].TryGetString(out key))
			{
				return errorToken.GetErrorToken();
			}

			var metaData = _run.RunMetaDataCollection.FirstOrDefault(r => r.Key.Equals(key, StringComparison.OrdinalIgnoreCase));
			if (metaData != null)
			{
				double number;
				if (metaData.ValueType == 1 &&
				    double.TryParse(metaData.Value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out number))
				{
					return new Token(number);
				}

				return new Token(metaData.Value);
			}

			if (key.Equals("RunningBuffer", StringComparison.OrdinalIgnoreCase))
			{
				return new Token(_run.RunningBuffer);
			}

			return Token.CreateNA("#NA");
		}

		public void SaveAs(string useFileName)
		{
			throw new NotSupportedException();
		}
		#endregion

		#region Utility methods

		/// <summary>
		/// Accepts a numeric id or an enum name. A number that is not an integer, e.g. 2.5, gives
		/// an error token. Underscores are stripped before the case-insensitive parse, so "A_B"
		/// matches a member named AB.
		/// </summary>
		private static Token DecodeCycleEventId(ExpressionEvaluator caller, Token token)
		{
			if (token.IsNumberOrCanBeConvertedToNumber(caller.NumberFormat))
			{
				int i;
				if (token.TryGetInteger(out i, caller.NumberFormat))
				{
					// It's a valid integer so return the token directly.
					return new Token(i);
				}

				// It's not a valid integer so return the error.
				return token.GetErrorToken();
			}

			//  We've got a string (could contain an underscore) so just remove the underscore before parsing
			string cycleEventIdString;
			if (!token.TryGetString(out cycleEventIdString, caller.NumberFormat))
			{
				return token.GetErrorToken();
			}

			if (cycleEventIdString.IndexOf('_') != -1)
			{
				cycleEventIdString = cycleEventIdString.Replace("_", "");
			}

			CycleEventId cycleEventId;
			if (Enum.TryParse(cycleEventIdString, true, out cycleEventId))
			{
				return new Token((int)cycleEventId);
			}

			token.MarkError(ExpressionEvaluatorExceptionType.InvalidParameterValue,
				"Invalid cycle event id '" + cycleEventIdString + "'");
			return token.GetErrorToken();
		}

		/// <summary>
		/// Returns an error token for a cycle outside 1..count, and 0 when the slot holds something
		/// other than a CycleEventLog.
		/// </summary>
		private Token GetCycleEventCountToken(int cycle, int eventId)
		{
			// Check that cycle number is valid.
			if (cycle < 1 || cycle > _cycleEventLogs.Count)
			{
				return new Token(
					ExpressionEvaluatorExceptionType.InvalidParameterValue,
                    "Invalid cycle number " + cycle.ToString(CultureInfo.InvariantCulture));
			}

			var cycleEventLog = _cycleEventLogs[cycle - 1] as CycleEventLog;
			if (cycleEventLog == null)
			{
				return new Token(0);
			}

			return new Token(cycleEventLog.EventCount(eventId));
		}

		/// <summary>
		/// Converts a raw value by parameter id, compared in lower case. The ids c, b, i, o, p and
		/// x stay text. For l, exactly "0" is false and anything else is true. The ids @, d, e, f,
		/// q, s, t, z and % become numbers when they parse in the invariant culture. For v, the
		/// value becomes a number only if it has no comma and parses, so "1,2" stays text. Any
		/// other id stays text.
		/// </summary>
		internal static Token ConvertCycleEventParameterToToken(char parameterId, string valueString)
		{
			double d;
			var lowerCasedParamId = char.ToLower(parameterId, CultureInfo.InvariantCulture);
			if ("cbiopx".IndexOf(lowerCasedParamId) != -1)
			{
				return new Token(valueString);
			}

			if (lowerCasedParamId == 'l')
			{
				if (valueString == "0")
				{
					return new Token(false);
				}
				return new Token(true);
			}

			if ("@defqstz%".IndexOf(lowerCasedParamId) != -1)
			{
				if (double.TryParse(valueString, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out d))
				{
					return new Token(d);
				}

				return new Token(valueString);
			}

			if (lowerCasedParamId == 'v')
			{
				if (valueString.IndexOf(',') == -1 &&
				    double.TryParse(valueString, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out d))
				{
					return new Token(d);
				}

				return new Token(valueString);
			}

			return new Token(valueString);
		}

		/// <summary>
		/// Fetches the parameter from the cycle's log, passes errors through, maps a null string to
		/// #NA and converts the rest by parameter id.
		/// </summary>
		private Token GetCycleEventParameterToken(int cycle, int eventId, int eventIndex, char parameterId,
			NumberFormatInfo numberFormat)
		{
			// Check that cycle number is valid.
			if (cycle < 1 || cycle > _cycleEventLogs.Count)
			{
				return new Token(
					ExpressionEvaluatorExceptionType.InvalidParameterValue,
                    "Invalid cycle number " + cycle.ToString(CultureInfo.InvariantCulture));
			}

			Token parmToken = ((CycleEventLog)_cycleEventLogs[cycle - 1]).GetEventParameterToken(eventId, eventIndex,
				parameterId);
			string valueString;
			if (!parmToken.TryGetString(out valueString, numberFormat))
			{
				return parmToken.GetErrorToken();
			}

			if (valueString == null)
			{
				return Token.CreateNA("#NA");
			}

			return ConvertCycleEventParameterToToken(parameterId, valueString);
		}

		/// <summary>
		/// Hashtable.Add throws on a duplicate key, and because the table ignores case, two keys
		/// differing only in case also collide.
		/// </summary>
		private void LoadEnvironment()
		{
			foreach (var envVar in BlrFileExport.EnvironmentBuilder(_run, false))
			{
				_environmentHashtable.Add(envVar.Key, envVar.Value);
			}
		}

		/// <summary>
		/// Loads up the entire report point table as specified in the run file.
		/// </summary>
		private void LoadReportPointTable()
		{
			// The header supplies the table layout and also the cycle and curve metadata keys that
			// the body builder needs, so it has to be built first.
			var header = BlrFileExport.BuildReportPointTableHeader(_run);
			var reportPointTableString = header.ReportPointTable;

			ReportPointTable.InitializeTable(reportPointTableString.ToString());

			// Then add each report point to the table
			var rows =
				BlrFileExport.BuildReportPointTableBody(_run, header.CycleMetadataKeys, header.CurveMetadataKeys);

			// Rows are split on '\n' only, so any '\r' stays on its row, and a trailing newline
			// yields a final empty row that is also passed to AddTableRow.
			foreach (string row in rows.ToString().Split(Convert.ToChar("\n", CultureInfo.InvariantCulture)))
			{
				ReportPointTable.AddTableRow(row);
			}
		}

		/// <summary>
		/// Load up any cycle event logs
		/// </summary>
		private void LoadCycleEventLogs()
		{
			_cycleEventLogs.Clear();

			// Sorting by CycleNumber makes list position follow cycle order, which the cycle - 1
			// lookups rely on.
			foreach (var cycle in _run.Cycles.OrderBy(x => x.CycleNumber))
			{
				_cycleEventLogs.Add(new CycleEventLog(BlrFileExport.CycleEventLogDataBuilder(cycle)));
			}
		}
		#endregion
		
		#region Private Methods

		/// <summary>
		/// Empties every table except AreaPointTable, which is left as it is; ReportPointTable is
		/// replaced by a new instance rather than cleared.
		/// </summary>
		private void Clear()
		{
			_environmentHashtable.Clear();
			_fileTags.Clear();
			ReportPointTable = null;
			ReportPointTable = new ReportPointTable();
			_cycleEventLogs.Clear();
			_applicationDataItems.Clear();
		}

		#endregion
	}
}
