/*
 * Loads a compound result file into memory and writes it back: environment key/value pairs, file
 * tags, two report point tables, application data streams and a list of per-cycle event logs. Open
 * reads these in a fixed order. The environment comes first, since initialising it clears the
 * table, and the later steps add keys to it. Cycles are read as "_Cycle 1", "_Cycle 2" and so on
 * until one is missing. The Token overloads serve report expressions and return bad input as error
 * tokens, while the plain-typed overloads throw RtfReportException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;
using Solrato.CompoundFile.IO;
using Solrato.Platform20.Common.Expressions;
using ExpressionEvaluator = Solrato.Platform20.Common.Expressions.ExpressionEvaluator;

namespace Solrato.Platform20.Text.RTFReportGenerator
{
	/// <summary>
	/// An instance holds all its data in the fields below, and Open clears or replaces each of
	/// them, so the same instance can be reopened on another file.
	/// </summary>
	public class ResultFile : IResult
	{
		#region Private data definitions

		/// <summary>
		/// Names of streams at the root of the compound file; Open and SaveAs use the same
		/// constants, so they must stay in step for a saved file to read back.
		/// </summary>
		private const string ENVIRONMENT_STREAMNAME = "Environment";
		private const string FILETAG_STREAMNAME = "FileTag";
		private const string EVENTLOG_STREAMNAME = "EventLog";
		private const string REPORTPOINTTABLE_STREAMNAME = "RPoint Table";
		private const string AREAPOINTTABLE_STREAMNAME = "APoint Table";

		/// <summary>
		/// The cycle number is appended after the trailing space, giving storage names such as
		/// "_Cycle 1" and "_Cycle 2".
		/// </summary>
		private const string CYCLE_STORAGENAME = "_Cycle ";
		/// <summary>
		/// Sub-storage holding one stream per ApplicationDataItem, keyed by stream name.
		/// </summary>
		private const string APPDATA_STORAGENAME = "AppData";
		private const string APPLICATIONRESULTS_STREAMNAME = "ApplicationResults";
		private const string APPLICATIONTEMPLATE_STREAMNAME = "ApplicationTemplate";
		/// <summary>
		/// The Wiz stream names are looked up before their Application counterparts by
		/// WizardTemplate, WizardResults, GetBagItem and GetResultBagItem.
		/// </summary>
		private const string WIZARDPARAMETERS_STREAMNAME = "WizParameters";
		private const string WIZARDRESULTS_STREAMNAME = "WizResults";
		/// <summary>
		/// Keys compare case-insensitively under the invariant culture, so GetEnv("file") finds
		/// "File"; every value stored by this class is a string, which the casts in GetEnv rely on.
		/// </summary>
		private readonly Hashtable _environmentHashtable = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
		private readonly StringCollection _myFileTags = new StringCollection();
		/// <summary>
		/// Holds CycleEventLog objects; index 0 is cycle 1, so every public cycle number is reduced
		/// by one before indexing.
		/// </summary>
		private readonly ArrayList _cycleEventLogs = new ArrayList();
		private readonly Dictionary<string, ApplicationDataItem> _myApplicationDataItems = new Dictionary<string, ApplicationDataItem>();
		/// <summary>
		/// Stays null only after the parameterless constructor or an explicit null set; Open always
		/// puts a table here, empty if the stream is absent.
		/// </summary>
		private ReportPointTable _reportPointTable;
		private ReportPointTable _areaPointTable;
		#endregion

		/// <summary>
		/// Leaves every collection empty and both tables null; SaveAs on such an instance writes an
		/// empty environment stream and skips the tables.
		/// </summary>
		[SuppressMessage("Microsoft.Globalization", "CA1309:UseOrdinalStringComparison", MessageId = "System.Collections.Hashtable.#ctor(System.Collections.IEqualityComparer)")]
		public ResultFile()
		{
		}

		[SuppressMessage("Microsoft.Globalization", "CA1309:UseOrdinalStringComparison", MessageId = "System.Collections.Hashtable.#ctor(System.Collections.IEqualityComparer)")]
		public ResultFile(string fileName)
		{
			// The real path doubles as the display name, so File, FileName and FileTitle come from
			// it.
			Open(fileName);
		}

		[SuppressMessage("Microsoft.Globalization", "CA1309:UseOrdinalStringComparison", MessageId = "System.Collections.Hashtable.#ctor(System.Collections.IEqualityComparer)")]
		public ResultFile(string fileName, string displayFileName)
		{
			Open(fileName, displayFileName);
		}

		/// <summary>
		/// Strips the directory part at either '\\' or '/' and then the last extension. For
		/// example, "C:\\data\\run.v2.res" gives "run.v2".
		/// </summary>
		public static string GetFileTitle(string useFileName)
		{
			if (useFileName == null)
			{
				throw new ArgumentNullException("useFileName");
			}

			// get filename without path
			var fileList = useFileName.Split('\\', '/');
			useFileName = fileList[fileList.Length - 1];

			var end = useFileName.LastIndexOf(".", StringComparison.Ordinal);
			// The test requires end > 0 rather than end >= 0, so a name whose only dot is its
			// first character, such as ".res", is returned whole.
			if (end > 0)
			{
				useFileName = useFileName.Substring(0, end);
			}

			return useFileName;
		}

		public ReportPointTable ReportPointTable
		{
			get
			{
				return _reportPointTable;
			}
			set
			{
				_reportPointTable = value;
			}
		}

		public ReportPointTable AreaPointTable
		{
			get
			{
				return _areaPointTable;
			}
			set
			{
				_areaPointTable = value;
			}
		}

		public StringCollection FileTags
		{
			get
			{
				return _myFileTags;
			}
		}

		/// <summary>
		/// Builds a fresh sorted copy of the keys on each call, so later changes to the environment
		/// do not show in a collection already returned.
		/// </summary>
		public ReadOnlyCollection<string> EnvironmentVariables
		{
			get
			{
				var keyArray = new string[_environmentHashtable.Keys.Count];
				_environmentHashtable.Keys.CopyTo(keyArray, 0);
				Array.Sort(keyArray);
				var returnValue = new ReadOnlyCollection<string>(keyArray);
				return returnValue;
			}
		}

		/// <summary>
		/// The cycle number is 1-based; 0 or a value above CycleCount makes the ArrayList indexer
		/// throw ArgumentOutOfRangeException.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2233:OperationsShouldNotOverflow", MessageId = "cycle-1")]
		public CycleEventLog GetCycleEventLog(int cycle)
		{
			var returnValue = (CycleEventLog)_cycleEventLogs[cycle - 1];
			return returnValue;
		}

		public int CycleCount
		{
			get
			{
				return _cycleEventLogs.Count;
			}
		}

		public Dictionary<string, ApplicationDataItem> ApplicationDataItems
		{
			get
			{
				return this._myApplicationDataItems;
			}
		}

		/// <summary>
		/// Returns the WizParameters item if it was loaded, otherwise the ApplicationTemplate item,
		/// and null if neither stream exists.
		/// </summary>
		public ApplicationDataItem WizardTemplate
		{
			get
			{
				if (_myApplicationDataItems.ContainsKey(WIZARDPARAMETERS_STREAMNAME))
				{
					return _myApplicationDataItems[WIZARDPARAMETERS_STREAMNAME];
				}

				if (_myApplicationDataItems.ContainsKey(APPLICATIONTEMPLATE_STREAMNAME))
				{
					return _myApplicationDataItems[APPLICATIONTEMPLATE_STREAMNAME];
				}

				return null;
			}
		}

		/// <summary>
		/// Same precedence as WizardTemplate: the WizResults item first, then ApplicationResults,
		/// then null.
		/// </summary>
		public ApplicationDataItem WizardResults
		{
			get
			{
				if (_myApplicationDataItems.ContainsKey(WIZARDRESULTS_STREAMNAME))
				{
					return _myApplicationDataItems[WIZARDRESULTS_STREAMNAME];
				}

				if (_myApplicationDataItems.ContainsKey(APPLICATIONRESULTS_STREAMNAME))
				{
					return _myApplicationDataItems[APPLICATIONRESULTS_STREAMNAME];
				}

				return null;
			}
		}

		public void Open(string useFileName)
		{
			// The file is opened read-only and disposed at the end of the block, so every stream
			// must be read inside it.
			using (var compoundFile = CompoundFile.IO.CompoundFile.OpenCompoundFile(useFileName, FileAccess.Read))
			{
				LoadEnvironment(compoundFile, useFileName);
				LoadFileTags(compoundFile);
				// A missing or headerless table stream comes back as null and is replaced by an
				// empty table, so both tables are non-null after Open.
				_reportPointTable = LoadReportPointTable(compoundFile, REPORTPOINTTABLE_STREAMNAME) ?? new ReportPointTable();
				_areaPointTable = LoadReportPointTable(compoundFile, AREAPOINTTABLE_STREAMNAME) ?? new ReportPointTable();
				LoadApplicationData(compoundFile);

				// The loop stops at the first missing number. If only "_Cycle 1" and "_Cycle 3"
				// exist, just one cycle is loaded.
				_cycleEventLogs.Clear();
				var newCycleNumber = 1;
				while (true)
				{
					var cycleStorageName = CYCLE_STORAGENAME + newCycleNumber;
					if (!compoundFile.StorageExists(cycleStorageName))
					{
						break;
					}

					using (var cycleStorage = compoundFile.OpenSubStorage(cycleStorageName, FileAccess.Read))
					{
						var eventStream = cycleStorage.LoadStream(EVENTLOG_STREAMNAME);
						_cycleEventLogs.Add(new CycleEventLog(eventStream));
					}

					newCycleNumber++;
				}

				// Cycles is added only when at least one cycle loaded and the stored environment
				// lacked the key. With three cycles the loop ends with newCycleNumber at 4, and
				// "3" is stored.
				if (newCycleNumber > 1 && (!_environmentHashtable.ContainsKey("Cycles")))
				{
					// -1 as we first increments after loading of cycle 
					_environmentHashtable.Add("Cycles", (newCycleNumber - 1).ToString(CultureInfo.InvariantCulture));
				}

				// Must run after the cycles are loaded, because it reads the first cycle's event
				// log.
				GenerateFakedTemperatureEnvironmentDataFromEventLog();
			}
		}

		public void Open(string useFileName, string useDisplayFileName)
		{
			Open(useFileName);
			var displayFileName = useDisplayFileName;
			// Overwrites the File, FileName and FileTitle values that Open derived from the real
			// path with values derived from the display name.
			SetResultFileEnvironmentVariables(displayFileName);
		}

		/// <summary>
		/// Writes a new compound file. Cycles are numbered from 1 in list order, so reopening the
		/// file gives back the same order.
		/// </summary>
		public void SaveAs(string useFileName)
		{
			using (var compoundFile = CompoundFile.IO.CompoundFile.CreateCompoundFile(useFileName))
			{
				compoundFile.SaveSolratoFileInformation(SolratoFileInformationLevel.ResultFileLevel12);

				// Environment variables........................
				var envBuffer = new StringBuilder();
				// Each entry becomes one key=value line. The loader splits at '\n' and then at the
				// first '=', so a key must contain neither character, and a value no '\n', to read
				// back unchanged; Hashtable enumeration order is unspecified, so line order can
				// vary.
				foreach (DictionaryEntry curEntry in _environmentHashtable)
				{
					envBuffer.Append(curEntry.Key);
					envBuffer.Append("=");
					envBuffer.Append(curEntry.Value);
					envBuffer.Append('\n');
				}

				compoundFile.SaveStream(ENVIRONMENT_STREAMNAME, envBuffer.ToString());

				// File tags...................................
				if (_myFileTags.Count > 0)
				{
					envBuffer = new StringBuilder();
					foreach (var curEntry in _myFileTags)
					{
						envBuffer.Append(curEntry);
						envBuffer.Append('\n');
					}

					compoundFile.SaveStream(FILETAG_STREAMNAME, envBuffer.ToString());
				}

				// Area point table ............................
				if (_areaPointTable != null)
				{
					var areaPointTableContent = _areaPointTable.GetTableAsTabLFSeparatedText();
					compoundFile.SaveStream(AREAPOINTTABLE_STREAMNAME, areaPointTableContent);
				}

				// Report point table ..........................
				if (_reportPointTable != null)
				{
					var reportPointTableContent = _reportPointTable.GetTableAsTabLFSeparatedText();
					compoundFile.SaveStream(REPORTPOINTTABLE_STREAMNAME, reportPointTableContent);
				}

				// Application Data ............................
				SaveApplicationData(compoundFile);

				// Cycle storages ...............................
				var cycleNumber = 1;
				// ReSharper disable once LoopCanBePartlyConvertedToQuery
				foreach (CycleEventLog curLog in _cycleEventLogs)
				{
					var cycleStorageName = CYCLE_STORAGENAME + cycleNumber;
					using (var newCycleStorage = compoundFile.CreateSubStorage(cycleStorageName))
					{
						var eventLogBuffer = curLog.GetSaveData();
						newCycleStorage.SaveStream(EVENTLOG_STREAMNAME, eventLogBuffer);
					}

					cycleNumber++;
				}
			}
		}

		/// <summary>
		/// Expression form GetEnv(key[, unescaped]). Unless unescaped is true, a value that parses
		/// as a number under the caller's format becomes a numeric token. A stored "3" gives 3 for
		/// GetEnv("Cycles") but the text "3" for GetEnv("Cycles", true).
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

			if (parameterArray.Count > 2)
			{
				return parameterArray.GetTooManyParametersToken(2);
			}

			string keyName;
			if (!parameterArray[0].TryGetString(out keyName, caller.NumberFormat))
			{
				return parameterArray[0].GetErrorToken();
			}

			// A missing key yields a VariableNotFound error token, unlike the string overload,
			// which returns "N/A".
			if (!_environmentHashtable.ContainsKey(keyName))
			{
				return new Token(ExpressionEvaluatorExceptionType.VariableNotFound, "Missing environment variable " + keyName);
			}

			var resultString = (string)_environmentHashtable[keyName];
			if (parameterArray.Count == 2)
			{
				if (!parameterArray[1].TryGetBoolean(out var unescaped))
				{
					return parameterArray[1].GetErrorToken();
				}

				if (unescaped)
				{
					return new Token(resultString);
				}
			}

			if (double.TryParse(resultString, NumberStyles.Float, caller.NumberFormat, out var resultDouble))
			{
				return new Token(resultDouble);
			}

			return new Token(resultString);
		}

		/// <summary>
		/// Case-insensitive lookup that returns "N/A" for a missing key instead of failing.
		/// </summary>
		public string GetEnv(string environmentVariable)
		{
			if (_environmentHashtable.ContainsKey(environmentVariable))
			{
				return (string)_environmentHashtable[environmentVariable];
			}

			return "N/A";
		}

		/// <summary>
		/// Tags are either bare names or name=value entries, checked in file order with the first
		/// match returned. A bare match gives true, a name=value match gives its value as a number
		/// when it parses and otherwise as text, and no match gives false.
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

			if (!parameterArray[0].TryGetString(out var tagName, caller.NumberFormat))
			{
				return parameterArray[0].GetErrorToken();
			}

			foreach (var tagEntry in _myFileTags)
			{
				// The whole untrimmed entry is compared first, so looking up "Gain=2.5" against
				// the tag "Gain=2.5" returns true rather than 2.5.
				if (string.Equals(tagName, tagEntry, StringComparison.OrdinalIgnoreCase))
				{
					return new Token(true);
				}

				var separatorPos = tagEntry.IndexOf('=');
				// separatorPos > 0 skips entries that start with '='. For the tag "Gain = 2.5",
				// looking up "gain" matches the trimmed name and returns 2.5.
				if (separatorPos > 0 && string.Equals(tagName, tagEntry.Substring(0, separatorPos).Trim(), StringComparison.OrdinalIgnoreCase))
				{
					var value = tagEntry.Substring(separatorPos + 1).Trim();
					if (double.TryParse(value, NumberStyles.Float, caller.NumberFormat, out var valueDouble))
					{
						return new Token(valueDouble);
					}

					return new Token(value);
				}
			}

			return new Token(false);
		}

		/// <summary>
		/// The helper's only error path shown is an out-of-range cycle, which this overload turns
		/// into an RtfReportException instead of returning a token.
		/// </summary>
		public string GetCycleEventParameter(int cycle, int eventId, int eventIndex, char parameterId)
		{
			var resultToken = GetCycleEventParameterAsToken(cycle, eventId, eventIndex, parameterId);
			if (resultToken.IsError())
			{
				throw new RtfReportException(RtfReportExceptionType.InvalidCycleNumber, cycle.ToString(CultureInfo.InvariantCulture), "Max=" + _cycleEventLogs.Count.ToString(NumberFormatInfo.InvariantInfo));
			}

			return resultToken.GetString(null);
		}

		/// <summary>
		/// Expression form with arguments (cycle, eventId[, eventIndex], parameter). With three
		/// arguments the index defaults to 1, and the parameter is always the last argument. The
		/// raw text from the event log is then typed according to the parameter letter.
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

			// Decode cycle.................................
			if (!parameterArray[0].TryGetInteger(out var cycle, caller.NumberFormat))
			{
				return parameterArray[0].GetErrorToken();
			}

			// Decode cycle event id........................
			var eventId = 0;
			var eidToken = TryDecodeCycleEventId(ref eventId, caller, parameterArray[1]);
			if (eidToken.IsError())
			{
				return eidToken;
			}

			var eventIndex = 1;
			if (parameterArray.Count == 4 && !parameterArray[2].TryGetInteger(out eventIndex, caller.NumberFormat))
			{
				return parameterArray[2].GetErrorToken();
			}

			char parameterId;
			if (!parameterArray[parameterArray.Count - 1].TryGetString(out var parameterBuffer, caller.NumberFormat))
			{
				return parameterArray[parameterArray.Count - 1].GetErrorToken();
			}

			parameterBuffer = parameterBuffer.Trim();

			// Longer text must name a CycleEventParameter member (case ignored), whose value is
			// cast to the parameter character; a single character is used as given.
			if (parameterBuffer.Length > 1)
			{
				if (Enum.TryParse(parameterBuffer, true, out CycleEventParameter pid))
				{
					parameterId = (char)pid;
				}
				else
				{
					return new Token(ExpressionEvaluatorExceptionType.InvalidParameterValue, "Invalid cycle event parameter '" + parameterBuffer + "'");
				}
			}
			else
			{
				parameterId = parameterBuffer[0];
			}

			// ...............................
			var resultToken = GetCycleEventParameterAsToken(cycle, eventId, eventIndex, parameterId);
			if (resultToken.IsError())
			{
				return resultToken;
			}

			var resultString = resultToken.GetString(null);
			// A null string from the event log means no value was found and is reported as "#NA"
			// rather than as an error.
			if (resultString == null)
			{
				return Token.CreateNA("#NA");
			}

			// The letter is lower-cased first, so 'B' and 'b' take the same branch.
			switch (char.ToLower(parameterId, CultureInfo.InvariantCulture))
			{
				case 'b':
				case 'c':
				case 'i':
				case 'o':
				case 'p':
				case 'x':
					return new Token(resultString);
				case 'l':
					// Anything other than exactly "0", including an empty string, counts as true.
					if (resultString != "0")
					{
						return new Token(true);
					}

					return new Token(false);
				case '%':
				case '@':
				case 'd':
				case 'e':
				case 'f':
				case 'q':
				case 's':
				case 't':
				case 'z':
					// Parsed with the invariant culture regardless of caller.NumberFormat, so
					// "1.5" becomes 1.5 even when the caller uses a comma decimal separator; text
					// that fails to parse is returned as a string.
					if (double.TryParse(resultString, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out var resultDoubleValue))
					{
						return new Token(resultDoubleValue);
					}

					return new Token(resultString);
				case 'v':
					// A value containing a comma stays text. "1.5,2.0" is returned as a string,
					// while "1.5" becomes 1.5.
					if ((resultString.IndexOf(',') == -1) && double.TryParse(resultString, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out resultDoubleValue))
					{
						return new Token(resultDoubleValue);
					}

					return new Token(resultString);
				default:
					return new Token(resultString);
			}
		}

		/// <summary>
		/// Throws for an out-of-range cycle, whereas the Token overload returns an error token for
		/// the same input.
		/// </summary>
		public int GetCycleEventCount(int cycle, int eventId)
		{
			if (cycle < 1 || cycle > _cycleEventLogs.Count)
			{
				throw new RtfReportException(RtfReportExceptionType.InvalidCycleNumber, cycle.ToString(CultureInfo.InvariantCulture), "Max=" + _cycleEventLogs.Count.ToString(NumberFormatInfo.InvariantInfo));
			}

			var eventLog = (CycleEventLog)_cycleEventLogs[cycle - 1];
			return eventLog.EventCount(eventId);
		}

		/// <summary>
		/// Expression form (cycle, eventId); the event id may be a number or a CycleEventId name,
		/// as decoded by TryDecodeCycleEventId.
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

			// Decode cycle.................................
			if (!parameterArray[0].TryGetInteger(out var cycle, caller.NumberFormat))
			{
				return parameterArray[0].GetErrorToken();
			}

			// Decode cycle event id........................
			var eventId = 0;
			var eidToken = TryDecodeCycleEventId(ref eventId, caller, parameterArray[1]);
			if (eidToken.IsError())
			{
				return eidToken;
			}

			// ............................
			return GetCycleEventCountToken(cycle, eventId);
		}

		public string[] GetCycleEventParameters(int cycle, int eventId, int eventIndex)
		{
			if (cycle < 1 || cycle > _cycleEventLogs.Count)
			{
				throw new RtfReportException(RtfReportExceptionType.InvalidCycleNumber, cycle.ToString(CultureInfo.InvariantCulture), "Max=" + _cycleEventLogs.Count.ToString(NumberFormatInfo.InvariantInfo));
			}

			var eventLog = (CycleEventLog)_cycleEventLogs[cycle - 1];
			return eventLog.GetEventParameters(eventId, eventIndex);
		}

		/// <summary>
		/// The bag path joins bag and key with a backslash, so bag "Limits" and key "Max" give
		/// "Limits\\Max". An unknown stream returns an error token, and a missing path returns
		/// "#NA".
		/// </summary>
		public Token GetBagItem(string applicationDataStreamName, string bagName, string keyName)
		{
			if (!_myApplicationDataItems.ContainsKey(applicationDataStreamName))
			{
				return new Token(ExpressionEvaluatorExceptionType.InvalidParameterValue, "Could not find data stream '" + applicationDataStreamName + "'");
			}

			var appDataItem = _myApplicationDataItems[applicationDataStreamName];
			var itemName = new StringBuilder(bagName);
			itemName.Append("\\");
			itemName.Append(keyName);
			var bagPath = itemName.ToString();

			if (!appDataItem.Data.ContainsPath(bagPath))
			{
				return Token.CreateNA("#NA");
			}

			return appDataItem.Data.GetResultItem(bagPath).Value;
		}

		/// <summary>
		/// With two arguments the template stream is used (WizParameters if loaded, else
		/// ApplicationTemplate), and parPos stays 0. With three, the first argument names the
		/// stream and parPos shifts to 1. Any other count returns the too-many-parameters token.
		/// </summary>
		public Token GetBagItem(ExpressionEvaluator caller, TokenArray parameterArray)
		{
			if (parameterArray == null)
			{
				throw new ArgumentNullException("parameterArray");
			}

			// Find the table to look in................
			var parPos = 0;
			string applicationDataStreamName;
			if (parameterArray.Count == 2)
			{
				applicationDataStreamName = _myApplicationDataItems.ContainsKey(WIZARDPARAMETERS_STREAMNAME) ? WIZARDPARAMETERS_STREAMNAME : APPLICATIONTEMPLATE_STREAMNAME;
			}
			else if (parameterArray.Count == 3)
			{
				parPos = 1;

				if (!parameterArray[0].TryGetString(out applicationDataStreamName, null))
				{
					return parameterArray[0].GetErrorToken();
				}
			}
			else
			{
				return parameterArray.GetTooManyParametersToken(3);
			}

			// ............................
			if (!parameterArray[parPos].TryGetString(out var bagName, null))
			{
				return parameterArray[parPos].GetErrorToken();
			}

			// ...............................
			if (!parameterArray[parPos + 1].TryGetString(out var keyName, null))
			{
				return parameterArray[parPos + 1].GetErrorToken();
			}

			// .................
			return GetBagItem(applicationDataStreamName, bagName, keyName);
		}

		/// <summary>
		/// Always reads from the results stream: WizResults if loaded, otherwise
		/// ApplicationResults.
		/// </summary>
		public Token GetResultBagItem(ExpressionEvaluator caller, TokenArray parameterArray)
		{
			if (parameterArray == null)
			{
				throw new ArgumentNullException("parameterArray");
			}

			var applicationDataStreamName = _myApplicationDataItems.ContainsKey(WIZARDRESULTS_STREAMNAME) ? WIZARDRESULTS_STREAMNAME : APPLICATIONRESULTS_STREAMNAME;

			if (parameterArray.Count > 2)
			{
				return parameterArray.GetTooManyParametersToken(2);
			}

			if (!parameterArray[0].TryGetString(out var bagName, null))
			{
				return parameterArray[0].GetErrorToken();
			}

			if (!parameterArray[1].TryGetString(out var keyName, null))
			{
				return parameterArray[1].GetErrorToken();
			}

			return GetBagItem(applicationDataStreamName, bagName, keyName);
		}

		public Token GetRunData(ExpressionEvaluator caller, TokenArray parameterArray)
		{
			if (parameterArray == null)
			{
				throw new ArgumentNullException("parameterArray");
			}

			// The argument is still checked, so a malformed argument surfaces its own error token
			// rather than "#NA".
			if (!parameterArray[0].TryGetString(out _, null))
			{
				return parameterArray[0].GetErrorToken();
			}

			// A result file holds no run metadata, so every key is not available.
			return Token.CreateNA("#NA");
		}

		/// <summary>
		/// Sets three keys. For "C:\\r\\a.res", File is the path as given, FileName is "a.res", and
		/// FileTitle is "a" unless fileTitle is passed.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
		public void SetResultFileEnvironmentVariables(string fileName, string fileTitle = null)
		{
			_environmentHashtable["File"] = fileName;
			_environmentHashtable["FileName"] = Path.GetFileName(fileName);
			if (fileTitle == null)
			{
				_environmentHashtable["FileTitle"] = GetFileTitle(fileName);
			}
			else
			{
				_environmentHashtable["FileTitle"] = fileTitle;
			}
		}

		/// <summary>
		/// Replaces the whole table. CRLF is turned into LF, each line is split at its first '='
		/// ("A=B=C" gives key "A", value "B=C"), lines without '=' are dropped, and for duplicate
		/// keys the last line wins.
		/// </summary>
		public void LoadEnvironmentVariables(string environmentBuffer)
		{
			if (environmentBuffer == null)
			{
				throw new ArgumentNullException("environmentBuffer");
			}

			_environmentHashtable.Clear();
			environmentBuffer = environmentBuffer.Replace("\r\n", '\n'.ToString(CultureInfo.InvariantCulture));

			var environmentBufferList = environmentBuffer.Split('\n');
			foreach (var curEnv in environmentBufferList)
			{
				var parameterList = curEnv.Split("=".ToCharArray(), 2);
				if (parameterList.Length == 2)
				{
					_environmentHashtable[parameterList[0]] = parameterList[1];
				}
			}
		}

		/// <summary>
		/// The file keys are set before the buffer is parsed, so File, FileName or FileTitle lines
		/// stored in the buffer override them. Config, RunDate, EvalDate and EvalTimestamp are set
		/// afterwards, so those always replace stored values.
		/// </summary>
		protected void InitializeEnvironment(string environmentBuffer, string fileName)
		{
			if (environmentBuffer == null)
			{
				throw new ArgumentNullException("environmentBuffer");
			}

			if (fileName == null)
			{
				throw new ArgumentNullException("fileName");
			}

			_environmentHashtable.Clear();
			SetResultFileEnvironmentVariables(fileName);
			var environmentBufferList = environmentBuffer.Split('\n');
			foreach (var curEnv in environmentBufferList)
			{
				var parameterList = curEnv.Split("=".ToCharArray(), 2);
				if (parameterList.Length == 2)
				{
					_environmentHashtable[parameterList[0]] = parameterList[1];
				}
			}

			// Config is the upper-cased IFCType with a leading "TYPE" replaced by "IFC", so
			// "type2" becomes "IFC2"; other values are only upper-cased, and a missing IFCType
			// leaves "IFC?".
			string configName = "IFC?";
			if (_environmentHashtable.ContainsKey("IFCType"))
			{
				configName = ((string)_environmentHashtable["IFCType"]).ToUpper(CultureInfo.InvariantCulture);
				if (configName.StartsWith("TYPE", StringComparison.Ordinal))
				{
					configName = "IFC" + configName.Substring(4);
				}
			}

			_environmentHashtable["Config"] = configName;

			// Timestamp is read as an OLE Automation date number. If it does not parse, any stored
			// RunDate is left as it was. A number outside the OLE date range makes FromOADate
			// throw, which LoadEnvironment wraps.
			if (_environmentHashtable.ContainsKey("Timestamp"))
			{
				var resultValueBuffer = (string)_environmentHashtable["Timestamp"];
				if (double.TryParse(resultValueBuffer, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out var doubleValue))
				{
					var runDate = DateTime.FromOADate(doubleValue);
					_environmentHashtable["RunDate"] = runDate.ToString("dd-MMM-yyyy", CultureInfo.CurrentCulture);
				}
			}

			// Both values are taken from separate reads of the current time, and they change on
			// every load.
			_environmentHashtable["EvalDate"] = DateTime.Now.ToString("dd-MMM-yyyy", CultureInfo.CurrentCulture);
			_environmentHashtable["EvalTimestamp"] = DateTime.Now.ToOADate().ToString(NumberFormatInfo.InvariantInfo);
		}

		/// <summary>
		/// Shared by both GetCycleEventParameter overloads: it reports an out-of-range cycle as an
		/// error token and wraps the event log's string in a token.
		/// </summary>
		private Token GetCycleEventParameterAsToken(int cycle, int eventId, int eventIndex, char parameterId)
		{
			if (cycle < 1 || cycle > _cycleEventLogs.Count)
			{
				return new Token(ExpressionEvaluatorExceptionType.InvalidParameterValue, FormattableString.Invariant($"Invalid cycle number specified. {cycle}Max={_cycleEventLogs.Count}"));
			}

			var eventLog = (CycleEventLog)_cycleEventLogs[cycle - 1];
			return new Token(eventLog.GetEventParameter(eventId, eventIndex, parameterId));
		}

		private Token GetCycleEventCountToken(int cycle, int eventId)
		{
			if (cycle < 1 || cycle > _cycleEventLogs.Count)
			{
				return new Token(ExpressionEvaluatorExceptionType.InvalidParameterValue, FormattableString.Invariant($"Invalid cycle number specified. {cycle}Max={_cycleEventLogs.Count}"));
			}

			var eventLog = (CycleEventLog)_cycleEventLogs[cycle - 1];
			return new Token(eventLog.EventCount(eventId));
		}

		/// <summary>
		/// On success the input token, which is not an error, is returned and eventId is set.
		/// Numbers are used directly. Text has its underscores removed and must name a CycleEventId
		/// member (case ignored), so "AB_CD" matches a member named ABCD. On failure the passed
		/// token itself is marked as an error.
		/// </summary>
		private static Token TryDecodeCycleEventId(ref int eventId, ExpressionEvaluator caller, Token token)
		{
			if (token.IsNumberOrCanBeConvertedToNumber(caller.NumberFormat))
			{
				if (!token.TryGetInteger(out eventId, caller.NumberFormat))
				{
					return token.GetErrorToken();
				}

				return token;
			}

			if (!token.TryGetString(out var eidBuffer, caller.NumberFormat))
			{
				return token.GetErrorToken();
			}

			if (eidBuffer.IndexOf('_') != -1)
			{
				eidBuffer = eidBuffer.Replace("_", "");
			}

			if (Enum.TryParse(eidBuffer, true, out CycleEventId result))
			{
				eventId = (int)result;
				return token;
			}

			token.MarkError(ExpressionEvaluatorExceptionType.InvalidParameterValue, "Invalid cycle event id '" + eidBuffer + "'");
			return token.GetErrorToken();
		}

		/// <summary>
		/// Derives Temp, SetTemp and Stable from the first cycle, but only when the environment has
		/// no Temp key and that cycle is valid.
		/// </summary>
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
		private void GenerateFakedTemperatureEnvironmentDataFromEventLog()
		{
			if (_environmentHashtable.ContainsKey("Temp"))
			{
				// Already have temperature data
				return;
			}

			if (_cycleEventLogs.Count <= 0)
			{
				// No cycle data
				return;
			}

			var firstCycle = (CycleEventLog)_cycleEventLogs[0];
			if (!firstCycle.IsValid)
			{
				return;
			}

			// setTempEvent is event 14 and instrTempEvent event 13, both at index 1. Each must
			// start with 'T' or 't'; the rest is kept lower-cased, so "T25.0" gives "25.0", and
			// anything else becomes empty.
			var setTempEvent = firstCycle.GetEvent(14, 1);
			if (setTempEvent != null && setTempEvent.ToUpperInvariant().StartsWith("T", StringComparison.Ordinal))
			{
				setTempEvent = setTempEvent.ToLower(CultureInfo.InvariantCulture).Substring(1);
			}
			else
			{
				setTempEvent = "";
			}

			var instrTempEvent = firstCycle.GetEvent(13, 1);
			if (instrTempEvent != null && instrTempEvent.ToUpperInvariant().StartsWith("T", StringComparison.Ordinal))
			{
				instrTempEvent = instrTempEvent.ToLower(CultureInfo.InvariantCulture).Substring(1);
			}
			else
			{
				instrTempEvent = "";
			}

			if (instrTempEvent.Length > 0)
			{
				_environmentHashtable["Temp"] = instrTempEvent;

				// Text that does not parse counts as 0.0. With instrTempEvent "25" and no
				// setTempEvent, the difference is 25 and Stable becomes "0".
				if (!double.TryParse(setTempEvent, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out var setTemp))
				{
					setTemp = 0.0;
				}

				if (!double.TryParse(instrTempEvent, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out var instrTemp))
				{
					instrTemp = 0.0;
				}

				if (Math.Abs(setTemp - instrTemp) > 0.5)
				{
					_environmentHashtable["Stable"] = "0";
				}
				else
				{
					_environmentHashtable["Stable"] = "1";
				}

				_environmentHashtable["SetTemp"] = setTempEvent;
			}
			else if (setTempEvent.Length > 0)
			{
				_environmentHashtable["Temp"] = setTempEvent;
				_environmentHashtable["SetTemp"] = setTempEvent;
			}
		}

		/// <summary>
		/// Every exception from reading the Environment stream or from InitializeEnvironment is
		/// wrapped as FailedToLoadResultFileEnvironment.
		/// </summary>
		private void LoadEnvironment(CompoundFile.IO.CompoundFile storage, string useDisplayFileName)
		{
			try
			{
				var environmentBuffer = storage.LoadStream(ENVIRONMENT_STREAMNAME);
				InitializeEnvironment(environmentBuffer, useDisplayFileName);
			}
			catch (Exception e)
			{
				throw new RtfReportException(RtfReportExceptionType.FailedToLoadResultFileEnvironment, e);
			}
		}

		/// <summary>
		/// Lines that are blank after trimming are dropped, and the rest are stored as written,
		/// untrimmed. Failures are wrapped with the same exception type as the environment.
		/// </summary>
		private void LoadFileTags(CompoundFile.IO.CompoundFile compoundFile)
		{
			try
			{
				_myFileTags.Clear();
				if (!compoundFile.StreamExists(FILETAG_STREAMNAME))
				{
					return;
				}

				var tagBuffer = compoundFile.LoadStream(FILETAG_STREAMNAME);
				var tagList = tagBuffer.Split('\n');
				foreach (var curTag in tagList)
				{
					if (!string.IsNullOrEmpty(curTag.Trim()))
					{
						_myFileTags.Add(curTag);
					}
				}
			}
			catch (Exception e)
			{
				throw new RtfReportException(RtfReportExceptionType.FailedToLoadResultFileEnvironment, e);
			}
		}

		/// <summary>
		/// The first line is the table header and every later line a row. A missing stream, or one
		/// with no '\n', returns null. Header and row failures are wrapped as different exception
		/// types.
		/// </summary>
		private static ReportPointTable LoadReportPointTable(CompoundFile.IO.CompoundFile compoundFile, string streamName)
		{
			var table = new ReportPointTable();
			if (!compoundFile.StreamExists(streamName))
			{
				return null;
			}

			var reportPointBuffer = compoundFile.LoadStream(streamName);

			try
			{
				var reportPointDecompose = reportPointBuffer.Split(new[] { '\n' }, 2);

				if (reportPointDecompose.Length != 2)
				{
					return null;
				}

				var reportHeaderBuffer = reportPointDecompose[0];
				reportPointBuffer = reportPointDecompose[1];

				table.InitializeTable(reportHeaderBuffer);
			}
			catch (Exception e)
			{
				throw new RtfReportException(RtfReportExceptionType.FailedToLoadReportPointTableHeader, e);
			}

			try
			{
				// Every remaining line goes to AddTableRow, including the empty string that
				// follows a trailing '\n'.
				var reportPointList = reportPointBuffer.Split('\n');
				foreach (var curReportPoint in reportPointList)
				{
					table.AddTableRow(curReportPoint);
				}
			}
			catch (Exception e)
			{
				throw new RtfReportException(RtfReportExceptionType.FailedToLoadReportPointTableRow, e);
			}

			return table;
		}

		/// <summary>
		/// Each stream in AppData becomes one item keyed by its name. The dictionary uses the
		/// default ordinal, case-sensitive comparison, so stream names passed to GetBagItem must
		/// match exactly. A duplicate name makes Add throw, which is wrapped.
		/// </summary>
		private void LoadApplicationData(CompoundFile.IO.CompoundFile compoundFile)
		{
			_myApplicationDataItems.Clear();
			if (!compoundFile.StorageExists(APPDATA_STORAGENAME))
			{
				return;
			}

			try
			{
				using (var appDataStorage = compoundFile.OpenSubStorage(APPDATA_STORAGENAME, FileAccess.Read))
				{
					var streamList = appDataStorage.GetStreams();
					foreach (var curStream in streamList.Values)
					{
						var newAppDataItem = new ApplicationDataItem(curStream.Name, appDataStorage.LoadStream(curStream.Name));
						_myApplicationDataItems.Add(curStream.Name, newAppDataItem);
					}
				}
			}
			catch (Exception e)
			{
				throw new RtfReportException(RtfReportExceptionType.FailedToLoadApplicationData, e);
			}
		}

		/// <summary>
		/// No AppData storage is created when there are no items. Each item is written under its
		/// Name, which Open uses as the dictionary key on reload.
		/// </summary>
		private void SaveApplicationData(CompoundFile.IO.CompoundFile rootStorage)
		{
			if (_myApplicationDataItems.Count == 0)
			{
				return;
			}

			using (var appDataStorage = rootStorage.CreateSubStorage(APPDATA_STORAGENAME))
			{
				foreach (var curEntry in _myApplicationDataItems.Values)
				{
					// Always write back datastream (but we only have read functions in report...)
					appDataStorage.SaveStream(curEntry.Name, curEntry.RawData);
					// Cleared after each item's stream is written, so the in-memory item matches
					// the file just saved.
					curEntry.Dirty = false;
				}
			}
		}
	}
}
