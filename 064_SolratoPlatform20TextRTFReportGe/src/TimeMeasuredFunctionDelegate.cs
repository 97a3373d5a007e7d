/*
 * Wraps an expression function so that every evaluation is counted and timed by one stopwatch that
 * accumulates across calls; GetTimeMeasurementDump reports the totals.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Solrato.Platform20.Common.Expressions;

namespace Solrato.Platform20.Text.RTFReportGenerator
{
	[SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
	public class TimeMeasuredFunctionDelegate : FunctionDelegate
	{
		private readonly Stopwatch _stopWatch = new Stopwatch();
		private int _count;

		public TimeMeasuredFunctionDelegate(string name, ExpressionEvaluatorFunction expressionEvaluatorFunction, int numberOfParameter, bool variableNumberOfParameters)
			: base(name, expressionEvaluatorFunction, numberOfParameter, variableNumberOfParameters)
		{ }

		public override Token Evaluate(ExpressionEvaluator caller, TokenArray parameterArray)
		{
			try
			{
				// Counting and starting happen before the call and stopping in finally, so calls
				// that throw are still counted and timed.
				_stopWatch.Start();
				_count++;
				return base.Evaluate(caller, parameterArray);
			}
			finally
			{
				_stopWatch.Stop();
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
		public string GetTimeMeasurementDump()
		{
			if (_count == 0)
				return "";

			// The average uses integer division: 250 ms over 3 calls reports 83 ms.
			return string.Format(CultureInfo.CurrentCulture, "{0}> Calls: {1}, Time: {2}ms, Avg.Time: {3}ms", Name, _count, (int)_stopWatch.ElapsedMilliseconds, _stopWatch.ElapsedMilliseconds / _count);
		}
	}
}
