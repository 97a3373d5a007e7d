using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.InstrumentManagement.Handlers;

namespace Solrato.Platform20.Control.InstrumentManagement.Interfaces
{
	/// <summary>
	/// Interface encapsulating signalling of a critical error
	/// </summary>
	internal interface IErrorReporter
	{
		/// <summary>
		/// Stores the given parameters in member variables to make them
		/// available for <see cref="InstrumentManager.End"/>.
		/// </summary>
		/// <param name="contextMessage">Human-readable description of when the error occured</param>
		/// <param name="errorMessage">Human-readable description of the error</param>
		void ReportError(string contextMessage, string errorMessage);

		/// <summary>
		/// Reports an error to the user interface.
		/// <para />
		/// The function returns when the user has chosen Abort or Retry.
		/// </summary>
		/// <param name="contextMessage">Human-readable description of when the error occured</param>
		/// <param name="errorMessage">Human-readable description of the error</param>
		/// <returns>If <see cref="InstrumentEvents.MethodRunError"/> returns <see cref="ErrorReportedEventArgs.Abort"/>,
		/// the return value is <see cref="AbortRetry.Abort"/>, otherwise <see cref="ErrorReportedEventArgs.Retry"/>
		/// is on the <see cref="InstrumentManagerEventArgs.EventArgsArray"/> array and the return value is
		/// <see cref="AbortRetry.Retry"/>.</returns>
		AbortRetry ReportErrorAndWaitForAbortOrRetry(string contextMessage, string errorMessage);
	}
}
