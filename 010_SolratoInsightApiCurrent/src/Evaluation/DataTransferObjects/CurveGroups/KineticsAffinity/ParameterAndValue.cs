/*
 * Defines the fit parameter tables: affinity and kinetics parameters as name-value pairs, and
 * per-curve fit results that each carry their own name-value list along with the curve id,
 * concentration and flow rate.
 */
using System;
using System.Collections.Generic;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups.KineticsAffinity
{
	public class ParameterTables
	{
		public List<ParameterAndValue> AffinityParameters { get; set; }
		public List<ParameterAndValue> KineticsParameters { get; set; }
		public List<CurveFitResult> SensorgramParameters { get; set; }
	}

	public class ParameterAndValue
	{
		/// <summary>
		/// Wraps the value in NullableDoubleBase64, so a null value stays null when serialized.
		/// </summary>
		public ParameterAndValue(string parameter, double? value)
		{
			Parameter = parameter;
			Value = new NullableDoubleBase64(value);
		}

		/// <summary>
		/// Leaves Parameter and Value null until assigned.
		/// </summary>
		public ParameterAndValue()
		{
		}

		public string Parameter { get; set; }
		public NullableDoubleBase64 Value { get; set; }
	}

	public class CurveFitResult
	{
		public string CurveId { get; set; }
		public string Concentration { get; set; }
		public Double? FlowRate { get; set; }
		public List<ParameterAndValue> CurveFitParameterResults { get; set; }
	}
}
