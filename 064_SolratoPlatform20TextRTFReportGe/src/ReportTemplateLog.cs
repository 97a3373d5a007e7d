using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;


namespace Solrato.Platform20.Text.RTFReportGenerator
{
	/// <summary>
	/// Logs meta-data from a report generation session.
	/// </summary>
	public class ReportTemplateLog
	{
		#region fields
		/// <summary>
		/// Lists keep events in order and allow repeats, so a variable used twice is logged twice.
		/// </summary>
		private readonly IList<LoggedVariableEvent> _usedVariables = new List<LoggedVariableEvent>();
		private readonly IList<LoggedVariableEvent> _missingVariables = new List<LoggedVariableEvent>();
		private readonly IList<LoggedVariableEvent> _unterminatedVariables = new List<LoggedVariableEvent>();
		#endregion fields

		#region public methods
		/// <summary>
		/// Logs that a variable was accessed.
		/// </summary>
		public void LogVariableAccess(LoggedVariableEvent access)
		{
			_usedVariables.Add(access);
		}

		/// <summary>
		/// Logs that a variable was encountered in the report template that was not
		/// available in the data source from which to get its value.
		/// </summary>
		public void LogMissingVariable(LoggedVariableEvent missing)
		{
			_missingVariables.Add(missing);
		}

		/// <summary>
		/// Logs that a variable was introduced in the report template, but that its
		/// closing delimiter was malformed.
		/// </summary>
		public void LogUnterminatedVariable(LoggedVariableEvent unterminated)
		{
			// Unterminated variables are kept apart from missing ones so the two can be reported
			// separately.
			_unterminatedVariables.Add(unterminated);
		}
		#endregion public methods

		#region public properties
		/// <summary>
		/// All variables accessed during a report generation session, in the order
		/// of access.
		/// </summary>
		public IEnumerable<LoggedVariableEvent> UsedVariables => _usedVariables;

		/// <summary>
		/// All variables encountered in the report template that was not
		/// available in the data source from which to get its value.
		/// </summary>
		public IEnumerable<LoggedVariableEvent> MissingVariables => _missingVariables;

		/// <summary>
		/// All variables that was introduced in the report template, but that its
		/// closing delimiter was malformed.
		/// </summary>
		public IEnumerable<LoggedVariableEvent> UnterminatedVariables => _unterminatedVariables;
		#endregion public properties
	}



	/// <summary>
	/// A variable encountered during a report generation.
	/// </summary>
	[SuppressMessage(
		"Microsoft.Performance",
		"CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes", 
		Justification = "We do not compare for equality.")]
	public struct LoggedVariableEvent
	{
		/// <summary>
		/// A null value marks the event as an error or missing value, see IsError.
		/// </summary>
		public LoggedVariableEvent(string variable, int templatePosition, string value)
			: this()
		{
			Variable = variable;
			TemplatePosition = templatePosition;
			Value = value;
		}

		/// <summary>
		/// The name of a variable, with the <see cref="ReportFormatting.VariableStartDelimiter"/>
		/// and <see cref="ReportFormatting.VariableEndDelimiter"/> occurences removed.
		/// </summary>
		public string Variable { get; }

		/// <summary>
		/// The position of the variable in the report template.
		/// </summary>
		public int TemplatePosition { get; }

		/// <summary>
		/// The value of the variable, or <see langword="null"/> if it has none.
		/// </summary>
		public string Value { get; }

		/// <summary>
		/// Whether <see cref="Value"/> indicates an error/missing value.
		/// </summary>
		public bool IsError => Value == null;
	}
}
