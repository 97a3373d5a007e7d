/*
 * Defines the report generator's exceptions. RtfReportException carries a kind from
 * RtfReportExceptionType plus an optional line number, offending line text and argument strings,
 * and builds its message by joining the kind name and these details with newlines. SyntaxException
 * is the plain-message error that format parsing throws for an unknown flag.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;

namespace Solrato.Platform20.Text.RTFReportGenerator
{
	public class RtfReportException : Exception
	{
		readonly RtfReportExceptionType _exceptionType;
		/// <summary>
		/// Stays -1 unless a constructor with a line number is used.
		/// </summary>
		private readonly int _lineNumber = -1;
		readonly String _offendingContent;
		/// <summary>
		/// Null for the constructors that take neither a line nor arguments.
		/// </summary>
		readonly ReadOnlyCollection<String> _arguments;

		public RtfReportExceptionType ExceptionType => _exceptionType;

		public int LineNumber => _lineNumber;

		public String OffendingContent => _offendingContent;

		public ReadOnlyCollection<String> Arguments => _arguments;

		public RtfReportException(RtfReportExceptionType exceptionType)
			: base(exceptionType.ToString())
		{
			_exceptionType = exceptionType;
		}

		public RtfReportException(RtfReportExceptionType exceptionType, Exception exception)
			: base(exceptionType.ToString(), exception)
		{
			_exceptionType = exceptionType;
		}

		public RtfReportException(RtfReportExceptionType exceptionType, int atLine, String lineContent)
			: base(String.Join('\n'.ToString(CultureInfo.InvariantCulture), new[] { exceptionType.ToString(), String.Format(CultureInfo.CurrentCulture, "Line: {0}", atLine), lineContent }))
		{
			_exceptionType = exceptionType;
			_lineNumber = atLine;
			_offendingContent = lineContent;
			_arguments = new ReadOnlyCollection<String>(new[] { atLine.ToString(CultureInfo.CurrentCulture), lineContent });
		}

		public RtfReportException(RtfReportExceptionType exceptionType, int atLine, String lineContent, Exception ex)
			: base(String.Join('\n'.ToString(CultureInfo.InvariantCulture), new[] { exceptionType.ToString(), String.Format(CultureInfo.CurrentCulture, "Line: {0}", atLine), lineContent }), ex)
		{
			_exceptionType = exceptionType;
			_lineNumber = atLine;
			_offendingContent = lineContent;
			_arguments = new ReadOnlyCollection<String>(new[] { atLine.ToString(CultureInfo.CurrentCulture), lineContent });
		}

		/// <summary>
		/// The message is the kind name followed by each argument on its own line; LineNumber stays
		/// -1 and OffendingContent null.
		/// </summary>
		public RtfReportException(RtfReportExceptionType exceptionType, params String[] arguments)
			: base(exceptionType.ToString() + "\n" + String.Join('\n'.ToString(CultureInfo.InvariantCulture), arguments))
		{
			_exceptionType = exceptionType;
			_arguments = new ReadOnlyCollection<String>(arguments);
		}

		public RtfReportException(RtfReportExceptionType exceptionType, String[] arguments, Exception ex)
			: base(exceptionType.ToString() + "\n" + String.Join('\n'.ToString(CultureInfo.InvariantCulture), arguments), ex)
		{
			_exceptionType = exceptionType;
			_arguments = new ReadOnlyCollection<String>(arguments);
		}
	}

	public class SyntaxException : Exception
	{
		public SyntaxException(String message)
			: base(message)
		{ }
	}
}
