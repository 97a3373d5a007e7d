/*
 * Computes a flow cell volume offset by evaluating a text expression with the variable Flow set to
 * the flow rate. The last result is cached against the flow rate scaled by 100 and truncated, so
 * calls at nearly equal rates skip evaluation.
 */
using Solrato.Platform20.Common.Expressions;
using System;
using System.Globalization;

namespace Solrato.Platform20.Control.MethodRun.FlowSystem
{
    internal class ExpressionBasedFlowCellVolumeOffset : IFlowCellVolumeOffset
	{
		private readonly string _deadVolumeExpression;

		private int _cachedFixPointFlowRate;

		private double _cachedVolumeOffset;

		public bool TestIsCachedValueReused
		{
			get;
			set;
		}

		public ExpressionBasedFlowCellVolumeOffset(string deadVolumeExpression)
		{
			_cachedFixPointFlowRate = 0;
			_deadVolumeExpression = deadVolumeExpression.Trim();
		}

		/// <summary>
		/// Test-evaluates the expression at Flow 1 and Flow 100; an ExpressionEvaluatorException
		/// becomes false plus a message marking the offending character, while other exceptions
		/// propagate.
		/// </summary>
		public bool ValidateExpression(out string errorMessage)
		{
			try
			{
				ExpressionEvaluator expressionEvaluator = new ExpressionEvaluator(CultureInfo.InvariantCulture);
				expressionEvaluator.SetVariableValue("Flow", 1.0);
				expressionEvaluator.EvaluateNumber(_deadVolumeExpression);
				expressionEvaluator.SetVariableValue("Flow", 100.0);
				expressionEvaluator.EvaluateNumber(_deadVolumeExpression);
				errorMessage = null;
				return true;
			}
			catch (ExpressionEvaluatorException ex)
			{
				errorMessage = string.Format(CultureInfo.InvariantCulture, "{0} in \"{1}\"", ex.Message, ex.GetExpressionWithOffendingCharMarked());
				return false;
			}
		}

		private static int FixPointFlowRate(float flowRate)
		{
			// Example: 10.004 and 10.009 both become 1000, so the second call reuses the first
			// result; the cast truncates toward zero.
			return (int)(flowRate * 100f);
		}

		public double GetVolumeOffset(float flowRate)
		{
			int fixPointFlowRate = FixPointFlowRate(flowRate);
			// The cache starts at key 0 with offset 0, so a rate such as 0.005 returns 0 without
			// evaluating.
			if (fixPointFlowRate == _cachedFixPointFlowRate)
			{
				TestIsCachedValueReused = true;
				return _cachedVolumeOffset;
			}
			ExpressionEvaluator expressionEvaluator = new ExpressionEvaluator(CultureInfo.InvariantCulture);
			expressionEvaluator.SetVariableValue("Flow", (double)flowRate);
			_cachedVolumeOffset = expressionEvaluator.EvaluateNumber(_deadVolumeExpression);
			_cachedFixPointFlowRate = fixPointFlowRate;
			TestIsCachedValueReused = false;
			return _cachedVolumeOffset;
		}
	}
}
