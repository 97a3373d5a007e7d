using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

using Solrato.Platform20.Common.Expressions;
using Solrato.Platform20.Common.ProgramData;

namespace Solrato.Platform20.Text.RTFReportGenerator
{
	/// <summary>
	/// Class used for calculate variables used in the rpd files.
	///
	/// </summary>
	public class BatchEvaluator : ExpressionEvaluator
	{
		#region Private Fields
		private static string _workDirectory;
		private readonly string _reportDefinitionFileName = "";
		private static string _defaultLogFileName;
		private IResult _resultFile;
		private readonly Hashtable _arrayVariables = new Hashtable(StringComparer.OrdinalIgnoreCase);
		private readonly CommandBlock _rootCommandBlock;
		private StreamWriter _logStream;
		private String _logFileName;
		private readonly VariableValues _formattedVariables;
		private bool _foundMatchingProtocol;
		private bool _enableProgressEvents;
		private int _executedLineCount;
		private readonly object _abortRunSync = new object();
		private bool _abortRun;
		private readonly ResultItem _rootResultItem;
		private ResultItem _currentResultItem;
		private readonly ArrayList _skipResultIdRegexArray = new ArrayList();
		private readonly List<TimeMeasuredFunctionDelegate> _resultFileFunctionsForTimeLogging = new List<TimeMeasuredFunctionDelegate>();
		private readonly Stopwatch _timer = new Stopwatch();
		#endregion Private Fields

		#region Events

		/// <summary>
		/// This event is triggered once per line that is executed, when EnableProgressEvents is set to True.
		///
		/// </summary>
		public event EventHandler<RunProgressEventArgs> RunProgress;

		#endregion Events

		#region Properties
		/// <summary>
		/// Gets or sets value of log filename.
		///
		/// </summary>
		public string LogFileName
		{
			get { return _logFileName; }
			set { _logFileName = value; }
		}

		/// <summary>
		/// Gets a reference to the ResultFile which this RPD file is attached.
		///
		/// </summary>
		public IResult ResultFile
		{
			get { return _resultFile; }
		}

		/// <summary>
		/// Gets the FileName of the .RPD file used to create this Batch Evaluator.
		///
		/// </summary>
		public string ReportDefinitionFileName
		{
			get { return _reportDefinitionFileName; }
		}

		/// <summary>
		/// Gets or sets value of variable value collection.
		///
		/// </summary>
		public VariableValues FormattedVariableValues
		{
			get { return _formattedVariables; }
		}

		/// <summary>
		/// Getter for results.
		///
		/// </summary>
		public ResultItem Results
		{
			get { return _rootResultItem; }
		}

		/// <summary>
		/// Can be used to disable triggering of events per line.
		///
		/// </summary>
		public bool EnableProgressEvents
		{
			get { return _enableProgressEvents; }
			set { _enableProgressEvents = value; }
		}

		/// <summary>
		/// Readable within events to check if the run has been cancelled.
		///
		/// </summary>
		public bool Aborted
		{
			get
			{
				lock (_abortRunSync)
				{
					bool isAborted = _abortRun;
					return isAborted;
				}
			}
		}

		/// <summary>
		/// Gets whether a call to the EvaluateProtocolSelection() has determined a match.
		///
		/// </summary>
		internal bool FoundMatchingProtocol
		{
			get { return _foundMatchingProtocol; }
		}

		/// <summary>
		/// Sets whether all rpd variables are to be
		///            also available as evaluation results.
		///
		/// </summary>
		internal bool UseAllVariablesAsResults { get; set; }

		#endregion Properties

		/// <summary>
		/// Gets or sets the work and current directory of the batch evaluator.
		///            Directory where files are written by default
		///            and relative paths are resolved relative to.
		///
		/// </summary>
		public static string WorkDirectory
		{
			get
			{
				// Lazily re-reads the configured folder if WorkDirectory was set to null.
				return _workDirectory ?? (_workDirectory = GetLogFilesFolder());
			}
			set
			{
				// The default log file follows the work directory only when it currently lives
				// directly in the old work directory; a default log placed elsewhere is left
				// alone.
				if (!String.IsNullOrEmpty(_defaultLogFileName) && String.Equals(Path.GetDirectoryName(_defaultLogFileName),
																			   _workDirectory,
																			   StringComparison.OrdinalIgnoreCase))
				{
					_defaultLogFileName = Path.Combine(value ?? GetLogFilesFolder(), Path.GetFileName(_defaultLogFileName));
				}
				_workDirectory = value;
			}
		}

		/// <summary>
		/// Gets or sets the default full file name for the logfile.
		///            This does nothing unless explicitly enabled by setting LogFileName
		///            on a BatchEvaluator.
		///
		/// </summary>
		public static string DefaultLogFileName
		{
			get { return _defaultLogFileName; }
			set { _defaultLogFileName = value; }
		}

		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static BatchEvaluator()
		{
			// The log folder is created once at type load, so every later default log path has an
			// existing directory. A failure here makes the type unusable.
			_workDirectory = GetLogFilesFolder();
			Directory.CreateDirectory(_workDirectory);
			_defaultLogFileName = Path.Combine(_workDirectory, "BatchEvaluator.log");
		}
        #region "Interface"
		/// <summary>
		/// Creates a BatchEvaluator of result file it self.
		///
		/// </summary>
		/// <param name="resultFile">resultFile.</param>
		/// <param name="searchDirectory">searchDirectory.</param>
		public static BatchEvaluator CreateMatchingBatchEvaluator(ResultFile resultFile, string searchDirectory)
		{
			BatchEvaluator rpd;
			// Only files directly in this folder are tried first; subfolders are searched
			// depth-first afterwards, and the first evaluator whose run finds a matching protocol
			// wins. Each candidate script is fully run, so scripts are executed while searching.
			foreach (string filename in Directory.GetFiles(searchDirectory, "*.brd"))
			{
				rpd = new BatchEvaluator(filename, resultFile);
				// Scripts without a protocol selection are never run here, since Run would report
				// them as matching unconditionally.
				if (rpd.ContainsProtocolSelection())
				{
					rpd.Run();
					if (rpd.FoundMatchingProtocol)
					{
						return rpd;
					}
				}
			}
			foreach (string directory in Directory.GetDirectories(searchDirectory))
			{
				rpd = CreateMatchingBatchEvaluator(resultFile, directory);
				if (rpd != null)
				{
					return rpd;
				}
			}
			// Null when no script in the whole tree matches.
			return null;
		}

		/// <summary>
		/// Save result and variables to a results file.
		///
		/// </summary>
		/// <param name="fileName">fileName.</param>
		/// <param name="fileType">fileType.</param>
		public void SaveVariables(string fileName, VariableFileType fileType)
		{
			try
			{
				switch (fileType)
				{
				case VariableFileType.HierarchicalResultsAsXml:
					var doc = new XmlDocument();
					// The declaration states iso8859-1, and XmlDocument.Save writes using the
					// declared encoding.
					doc.AppendChild(doc.CreateXmlDeclaration("1.0", "iso8859-1", string.Empty));
					doc.AppendChild(_rootResultItem.CreateXmlNode(doc));
					doc.Save(fileName);
					break;

				case VariableFileType.BelvitraRepCompatibleVariableIniFile:
					// Code page 1252 keeps the variable file in the same single-byte encoding the
					// script files are read in.
					StreamWriter stream = new StreamWriter(fileName, false, Encoding.GetEncoding(1252));
					try
					{
						stream.WriteLine("[var]");
						// Only direct children of the root result item are written; nested result
						// items are not flattened into the file.
						foreach (ResultItem item in _rootResultItem.Subitems)
						{
							stream.Write(item.Name);
							stream.Write('=');
							// Invariant number format keeps a '.' decimal separator independent of
							// the machine culture.
							stream.WriteLine(item.GetFormattedValue(NumberFormatInfo.InvariantInfo).Trim());
						}
					}
					finally
					{
						stream.Close();
					}
					break;
				}
			}
			catch (Exception ex)
			{
				// Any failure, including an unknown path or an encoding error, surfaces as a
				// single FailedToSaveVariableFile exception with the cause attached.
				throw new RtfReportException(RtfReportExceptionType.FailedToSaveVariableFile, ex);
			}
		}

		/// <summary>
		/// Save result and variables to a results file.
		///
		/// </summary>
		[SuppressMessage("Microsoft.Globalization", "CA1309:UseOrdinalStringComparison", MessageId = "System.Collections.Hashtable.#ctor(System.Collections.IEqualityComparer)")]
		public Hashtable SaveVariables()
		{
			var ht = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
			foreach (ResultItem item in _rootResultItem.Subitems)
			{
				// Add throws on duplicate names, and the comparer here ignores case, so two
				// top-level items differing only in case make this fail.
				ht.Add(item.Name, item.GetFormattedValue(NumberFormatInfo.InvariantInfo).Trim());
			}
			return ht;
		}
		#endregion "Interface"

		#region Constructors
		internal BatchEvaluator()
			: base(CultureInfo.InvariantCulture)
		{
			// The static default log name is copied at construction, so changing
			// DefaultLogFileName later does not affect existing evaluators.
			this._logFileName = _defaultLogFileName;
			this._formattedVariables = new VariableValues(this);

			//Override the given functions used in RPD files
			Functions.AddOrOverrideFunction(new FunctionDelegate("Average", ArrayFunctions.Average, 1));
			Functions.AddOrOverrideFunction(new FunctionDelegate("Avg", ArrayFunctions.Average, 1));
			Functions.AddOrOverrideFunction(new FunctionDelegate("Concat", ArrayFunctions.Concat, 1));
			Functions.AddOrOverrideFunction(new FunctionDelegate("Intercept", ArrayFunctions.Intercept, 2));
			Functions.AddOrOverrideFunction(new FunctionDelegate("Icpt", ArrayFunctions.Intercept, 2));
			Functions.AddOrOverrideFunction(new FunctionDelegate("Max", ArrayFunctions.Max, 1));
			Functions.AddOrOverrideFunction(new FunctionDelegate("Min", ArrayFunctions.Min, 1));
			Functions.AddOrOverrideFunction(new FunctionDelegate("Median", ArrayFunctions.Median, 1));
			Functions.AddOrOverrideFunction(new FunctionDelegate("Med", ArrayFunctions.Median, 1));
			Functions.AddOrOverrideFunction(new FunctionDelegate("Slope", ArrayFunctions.Slope, 2));
			Functions.AddOrOverrideFunction(new FunctionDelegate("StDev", ArrayFunctions.StDev, 1));
			Functions.AddOrOverrideFunction(new FunctionDelegate("Sd", ArrayFunctions.StDev, 1));
			Functions.AddOrOverrideFunction(new FunctionDelegate("StDevP", ArrayFunctions.StDevP, 1));
			Functions.AddOrOverrideFunction(new FunctionDelegate("Sum", ArrayFunctions.Sum, 1));
			Functions.AddOrOverrideFunction(new FunctionDelegate("Count", ArrayFunctions.Count, 1, false));
			Functions.AddOrOverrideFunction(new FunctionDelegate("RemoveBadValues", ArrayFunctions.RemoveBadValues, 1, false));
			Functions.AddOrOverrideFunction(new FunctionDelegate("Pack", ArrayFunctions.Pack, 1, false));

			Functions.AddOrOverrideFunction(new FunctionDelegate("Mid", CustomFunctions.Mid, 2, true));
			Functions.AddOrOverrideFunction(new FunctionDelegate("Left", CustomFunctions.Left, 2, false));
			Functions.AddOrOverrideFunction(new FunctionDelegate("Right", CustomFunctions.Right, 2, false));
			Functions.AddOrOverrideFunction(new FunctionDelegate("Len", CustomFunctions.StringLength, 1, false));
			Functions.AddOrOverrideFunction(new FunctionDelegate("Length", CustomFunctions.StringLength, 1, false));
			Functions.AddOrOverrideFunction(new FunctionDelegate("LCase", CustomFunctions.LCase, 1, false));
			Functions.AddOrOverrideFunction(new FunctionDelegate("UCase", CustomFunctions.UCase, 1, false));
			Functions.AddOrOverrideFunction(new FunctionDelegate("PCase", CustomFunctions.PCase, 1, false));
			Functions.AddOrOverrideFunction(new FunctionDelegate("InStr", CustomFunctions.InStr, 2, true));
			Functions.AddOrOverrideFunction(new FunctionDelegate("InStrR", CustomFunctions.InStrR, 2, true));
			Functions.AddOrOverrideFunction(new FunctionDelegate("Trim", CustomFunctions.Trim, 1));
			Functions.AddOrOverrideFunction(new FunctionDelegate("LTrim", CustomFunctions.LTrim, 1));
			Functions.AddOrOverrideFunction(new FunctionDelegate("RTrim", CustomFunctions.RTrim, 1));
			Functions.AddOrOverrideFunction(new FunctionDelegate("FormatDateTime", CustomFunctions.FormatDateTime, 2, true));

			Functions.AddOrOverrideFunction(new FunctionDelegate("SaveVar", CustomFunctions.SaveVar, 2, false));
			Functions.AddOrOverrideFunction(new FunctionDelegate("SaveResultFile", CustomFunctions.SaveResultFile, 0, true));
			Functions.AddOrOverrideFunction(new FunctionDelegate("IsNA",
				CustomFunctions.IsNA, 1, false, true));

			// The root item has an empty name and no parent; paths not starting with '.' are
			// resolved from here.
			this._rootResultItem = new ResultItem(null, "");
			this._currentResultItem = _rootResultItem;

			UseAllVariablesAsResults = false;
		}

		/// <summary>
		/// Creates a BatchEvaluator of reportDefinitionFileName.
		///
		/// </summary>
		/// <param name="reportDefinitionFileName">fileName.</param>
		public BatchEvaluator(string reportDefinitionFileName)
			: this()
		{
			this._reportDefinitionFileName = reportDefinitionFileName;
			// Reads as code page 1252 unless a byte order mark says otherwise.
			using (StreamReader textReader = new StreamReader(reportDefinitionFileName, Encoding.GetEncoding(1252), true))
			{
				this._rootCommandBlock = new CommandBlock(textReader);
			}
		}

		/// <summary>
		/// Creates a BatchEvaluator of reportDefinitionFileName.
		///
		/// </summary>
		/// <param name="reportDefinitionFileName">filename.</param>
		/// <param name="resultFile">resultFile.</param>
		public BatchEvaluator(string reportDefinitionFileName, IResult resultFile)
			: this()
		{
			this._reportDefinitionFileName = reportDefinitionFileName;
			// The result file is attached before the script is parsed, so its functions already
			// exist as names when array variables are declared.
			AttachToResultFile(resultFile);
			using (StreamReader textReader = new StreamReader(reportDefinitionFileName, Encoding.GetEncoding(1252), true))
			{
				this._rootCommandBlock = new CommandBlock(textReader);
			}
		}

		/// <summary>
		/// Creates a BatchEvaluator of reportDefinitionFileName.
		///
		/// </summary>
		/// <param name="textStream">textStream to read RPD definitions from.</param>
		/// <param name="resultFile">resultFile.</param>
		public BatchEvaluator(TextReader textStream, IResult resultFile)
			: this()
		{
			AttachToResultFile(resultFile);
			_rootCommandBlock = new CommandBlock(textStream);
		}

		/// <summary>
		/// Logs a message.
		///
		/// </summary>
		/// <param name="text">text.</param>
		[Localizable(false)]
		internal void Log(String text)
		{
			if (this._logStream == null) return;
			this._logStream.Write(">");//Mark the line as a control command
			this._logStream.WriteLine(text);
		}

		/// <summary>
		/// Logs a message.
		///
		/// </summary>
		/// <param name="text">text.</param>
		[Localizable(false)]
		internal void LogInput(string text)
		{
			if (this._logStream == null) return;
			// The timestamp is elapsed time since the start of the current Run, cast to int
			// milliseconds.
			this._logStream.WriteLine("Time: {0}ms", (int)_timer.ElapsedMilliseconds); // Add a time stamp to log line
			this._logStream.WriteLine(text);
		}

		/// <summary>
		/// Sets flag for FoundMatchingProtocol.
		///
		/// </summary>
		/// <param name="match">match.</param>
		internal void SetFoundMatchingProtocol(bool match)
		{
			_foundMatchingProtocol = match;
		}

		/// <summary>
		/// Sets value of current ResultItem.
		///
		/// </summary>
		/// <param name="path">path.</param>
		internal ResultItem SetCurrentResultItem(string path)
		{
			// A leading '.' makes the path relative to the current item; otherwise it is resolved
			// from the root. The result becomes the new current item.
			_currentResultItem = path.StartsWith(".", StringComparison.Ordinal)
				? _currentResultItem.GetOrCreateResultItem(path)
				: _rootResultItem.GetOrCreateResultItem(path);

			return _currentResultItem;
		}

		/// <summary>
		/// Sets value of current ResultItem.
		///
		/// </summary>
		/// <param name="name">name.</param>
		/// <param name="value">value.</param>
		/// <param name="force"></param>
		internal void SetCurrentResultItemValue(String name, Token value, bool force = false)
		{
			if (!force)
			{
				// Skip patterns only filter when force is false; a forced value is always stored,
				// even if its name matches a skip pattern.
				if (Enumerable.Any(_skipResultIdRegexArray.Cast<Regex>(), regex => regex.IsMatch(name)))
				{
					return;
				}
			}
			_currentResultItem.GetOrCreateResultItem(name, value, _formattedVariables.CurrentVariableFormat);
		}

		/// <summary>
		/// Add new skip result.
		///
		/// </summary>
		/// <param name="id">id.</param>
		internal void AddSkipResultId(string id)
		{
			string sRegEx = Regex.Escape(id.Trim());
			// Regex.Escape turns a '*' into "\*", so wildcards are matched on their escaped form.
			// A leading '*' drops the two escape chars and anchors the pattern at the end with \Z,
			// so "*Temp" matches names ending in "Temp" anywhere before.
			if (sRegEx.StartsWith(@"\*", StringComparison.OrdinalIgnoreCase))
			{
				sRegEx = sRegEx.Substring(2) + @"\Z";
			}
			else if (sRegEx.EndsWith(@"\*", StringComparison.OrdinalIgnoreCase))
			{
				sRegEx = @"\A" + sRegEx.Substring(0, sRegEx.Length - 2);
			}
			// Any remaining escaped '*' (inner ones) becomes ".*". Patterns without a wildcard are
			// unanchored, so "Temp" skips every name that contains "Temp".
			sRegEx = sRegEx.Replace(@"\*", @".*");
			_skipResultIdRegexArray.Add(new Regex(sRegEx));
		}

		/// <summary>
		/// Run this script.
		///
		/// </summary>
		public void Run()
		{
			lock (_abortRunSync)
			{
				_abortRun = false;
			}
			_timer.Restart(); // time logging
			_formattedVariables.Clear();
			// A script without a "Protocols" section counts as matching from the start; with one,
			// the flag stays false until the script calls SetFoundMatchingProtocol.
			_foundMatchingProtocol = !this._rootCommandBlock.Protocols.ContainsKey("Protocols");
			try
			{
				if (String.IsNullOrEmpty(_logFileName))
					_logStream = null;
				else
				{
					string logFile = _logFileName;
					// A log name without any '\' or '/' is placed in the configured log folder; a
					// name with a separator is used as given, relative ones resolving against the
					// process current directory.
					var fn = logFile.IndexOfAny(@"\/".ToCharArray());
					if (fn == -1)
					{
						logFile = Path.Combine(GetLogFilesFolder(), logFile);
					}
					_logStream = new StreamWriter(logFile, false, Encoding.GetEncoding(1252));
				}
				_executedLineCount = 0;
				_rootCommandBlock.Run(this);
			}
			finally
			{
                // Runs before the stream is closed so the per-function timing dump still reaches
                // the log, even when the script throws.
                LogMeasuredResultFileFunctionTimes();
				if (_logStream != null)
				{
					_logStream.Close();
					_logStream = null;
				}
			}
		}

        private void LogMeasuredResultFileFunctionTimes()
        {
	        if (_logStream == null)
	        {
		        return;
	        }
	        foreach (var timeMeasuredFunction in _resultFileFunctionsForTimeLogging)
	        {
		        var dump = timeMeasuredFunction.GetTimeMeasurementDump();
		        if (!String.IsNullOrWhiteSpace(dump))
		        {
			        _logStream.WriteLine(dump);
		        }
	        }
        }

        /// <summary>
		/// Abort the evaluation run.
		///
		/// </summary>
		public void AbortRun()
		{
			lock (_abortRunSync)
			{
				_abortRun = true;
			}
		}

		/// <summary>
		/// Get or creates ArrayVariable.
		///
		/// </summary>
		/// <param name="name">name.</param>
		internal ArrayVariable GetOrCreateArrayVariable(String name)
		{
			if (_arrayVariables.ContainsKey(name))
			{
				return (ArrayVariable)_arrayVariables[name];
			}
			else
			{
				ArrayVariable variable = new ArrayVariable(name);
				// Array variables are exposed as one-argument functions, so a name already used by
				// any function, including result-file ones, is rejected rather than shadowed.
				if (Functions.ContainsFunction(name))
				{
					throw new SyntaxException("Cannot use array variable name '" + name
											  + "' because it conflicts with a Function name");
				}
				Functions.AddOrOverrideFunction(new FunctionDelegate(name, variable.GetArrayValueFunction, 1, true));
				_arrayVariables[name] = variable;
				return variable;
			}
		}

		/// <summary>
		/// Sets ArrayVariable.
		///
		/// </summary>
		/// <param name="variable">variable.</param>
		internal void SetArrayVariable(ArrayVariable variable)
		{
			// Unlike GetOrCreateArrayVariable, this replaces any function of the same name without
			// a conflict check.
			Functions.AddOrOverrideFunction(new FunctionDelegate(variable.Name, variable.GetArrayValueFunction, 1, true));
			_arrayVariables[variable.Name] = variable;
		}

		/// <summary>
		/// Try's to get ArrayVariable.
		///
		/// </summary>
		/// <param name="token">token.</param>
		/// <param name="variable">variable.</param>
		internal bool TryGetArrayVariable(Token token, ref ArrayVariable variable)
		{
			// An array name arrives as an unknown token; only then is its text looked up as an
			// array variable.
			if (token.Unknown && token.IsNA())
			{
				string key = token.GetString(null);
				if (_arrayVariables.ContainsKey(key))
				{
					variable = (ArrayVariable)_arrayVariables[key];
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Gets an existing array variable.
		///
		/// </summary>
		/// <param name="name">name.</param>
		internal bool IsArrayVariable(string name)
		{
			return _arrayVariables.ContainsKey(name);
		}

		/// <summary>
		/// Store a reference to given result file for rpd functions requiring
		/// a result file, such as GetRPTItem, GetAPTItem and more.
		/// Also, add those functions to the function libraries.
		///
		/// </summary>
		/// <param name="resultFile">To attach to, or null to not attach to any result file.</param>
		internal void AttachToResultFile(IResult resultFile)
		{
			this._resultFile = resultFile;
            // Clear the list of rslt2 functions to time log
			_resultFileFunctionsForTimeLogging.Clear();

			if (resultFile == null) return;

			// Add any functions that use the result file, time logged:
			_resultFileFunctionsForTimeLogging.Add(new TimeMeasuredFunctionDelegate("GetEnv", _resultFile.GetEnv, 1, true));
			_resultFileFunctionsForTimeLogging.Add(new TimeMeasuredFunctionDelegate("GetRPTItem", _resultFile.ReportPointTable.GetItem, 4, true));
			_resultFileFunctionsForTimeLogging.Add(new TimeMeasuredFunctionDelegate("GetItem", _resultFile.ReportPointTable.GetItem, 4, true));
			_resultFileFunctionsForTimeLogging.Add(new TimeMeasuredFunctionDelegate("GetAPTItem", _resultFile.AreaPointTable.GetItem, 4, true));
			_resultFileFunctionsForTimeLogging.Add(new TimeMeasuredFunctionDelegate("GetFileTag", _resultFile.GetFileTag, 1, false));
			_resultFileFunctionsForTimeLogging.Add(new TimeMeasuredFunctionDelegate("GetCycleEventParameter", _resultFile.GetCycleEventParameter, 3, true));
			_resultFileFunctionsForTimeLogging.Add(new TimeMeasuredFunctionDelegate("GetCycleEventCount", _resultFile.GetCycleEventCount, 2, false));
			_resultFileFunctionsForTimeLogging.Add(new TimeMeasuredFunctionDelegate("GetBagItem", _resultFile.GetBagItem, 2, true));
			_resultFileFunctionsForTimeLogging.Add(new TimeMeasuredFunctionDelegate("GetPropertyBagItem", _resultFile.GetBagItem, 2, false));
			_resultFileFunctionsForTimeLogging.Add(new TimeMeasuredFunctionDelegate("GetTemplateBagItem", _resultFile.GetBagItem, 2, false));
			_resultFileFunctionsForTimeLogging.Add(new TimeMeasuredFunctionDelegate("GetRBagItem", _resultFile.GetResultBagItem, 2, false));
			_resultFileFunctionsForTimeLogging.Add(new TimeMeasuredFunctionDelegate("GetResBagItem", _resultFile.GetResultBagItem, 2, false));
			_resultFileFunctionsForTimeLogging.Add(new TimeMeasuredFunctionDelegate("GetResultBagItem", _resultFile.GetResultBagItem, 2, false));
			_resultFileFunctionsForTimeLogging.Add(new TimeMeasuredFunctionDelegate("GetRunData", _resultFile.GetRunData, 1, false));

            // Adopt and add time logging delegates to the function library
			foreach (var timeMeasuredFunction in _resultFileFunctionsForTimeLogging)
			{
				Functions.AddOrOverrideFunction(timeMeasuredFunction);
			}
		}

		/// <summary>
		/// Gets if it contains a protocol selection.
		/// </summary>
		/// <returns>True or false</returns>
		internal bool ContainsProtocolSelection()
		{
			if (_rootCommandBlock == null) return false;
			return _rootCommandBlock.Protocols.ContainsKey("Protocols");
		}

		/// <summary>
		/// Updates the Run() method's vale of _executedLineCount and informs about a progress change.
		/// </summary>
		internal void UpdateRunProgress()
		{
			_executedLineCount++;
			// The count is kept even with events disabled.
			if (_enableProgressEvents && RunProgress != null)
			{
				RunProgress(this, new RunProgressEventArgs(_executedLineCount));
			}
		}
		#endregion "Internal methods"
		#region "HelperMethods"
		/// <summary>
		/// Retrieves the LogFilesFolder from .config file if exist.
		/// </summary>
		/// <returns></returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		internal static string GetLogFilesFolder()
		{
			string logFilesFolder = Folders.ControlSoftware(); // Default value

			try
			{
				// Read from the application's .config file, key "LogFilesFolderControl"
				string path = ConfigurationManager.AppSettings.Get("LogFilesFolderControl");
				if (path != null)
				{
					logFilesFolder = Environment.ExpandEnvironmentVariables(path);
					// Trailing separators are removed so Path.GetDirectoryName of a log path
					// compares equal to this folder in the WorkDirectory setter.
					logFilesFolder = logFilesFolder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
				}
			}
			catch { } // value stays default

			return logFilesFolder;
		}
		#endregion
	}
}
