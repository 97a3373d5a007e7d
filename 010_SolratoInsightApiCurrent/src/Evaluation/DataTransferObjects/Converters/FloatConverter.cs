namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters
{
	/// <summary>
	/// Widens floats to doubles by their shortest decimal text rather than their exact binary
	/// value.
	/// </summary>
	public static class FloatConverter
	{
		public static double ConvertToDoubleKeepPrecision(float floatValue)
		{
			if (float.IsNaN(floatValue))
			{
				return double.NaN;
			}
			// Decimal has no NaN or infinity, so NaN is handled above; infinity makes this cast
			// throw OverflowException.
			return (double)(decimal)floatValue;
		}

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
