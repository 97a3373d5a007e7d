/*
 * Widens floats to doubles through decimal, so the result holds the float's value rounded to seven
 * significant digits rather than its full binary expansion.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters
{
	public static class FloatConverter
	{
		public static double ConvertToDoubleKeepPrecision(float floatValue)
		{
			if (float.IsNaN(floatValue))
			{
				return double.NaN;
			}
			if (float.IsInfinity(floatValue))
			{
				return (double)floatValue;
			}
			// Decimal has no NaN or infinity, so both are handled above.
			return (double)(decimal)floatValue;
		}

		/// <summary>
		/// A null input returns null; any other value goes through the overload above.
		/// </summary>
		public static double? ConvertToDoubleKeepPrecision(float? nullableFloatValue)
		{
			if (nullableFloatValue.HasValue)
			{
				var floatValue = nullableFloatValue.Value;
				return ConvertToDoubleKeepPrecision(floatValue);
			}

			return null;
		}
	}
}
