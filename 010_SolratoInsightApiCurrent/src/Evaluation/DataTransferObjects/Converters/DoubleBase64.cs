/*
 * Wraps one double so that DataContract serialization carries it, through ValueBase64, as Base64
 * of its exact bytes, and orders instances by their value. DoubleBase64Factory builds both this
 * type and NullableDoubleBase64 from double or float input, passing floats through FloatConverter
 * first.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters
{
	[DataContract]
	public class DoubleBase64 : IComparable
	{
		public DoubleBase64(double value)
		{
			Value = value;
		}

		public double Value { get; set; }

		[DataMember]
		public string ValueBase64
		{
			get => Converters.Base64Converter.Instance.DoubleToBase64(Value);
			set => Value = Converters.Base64Converter.Instance.Base64ToDouble(value);
		}

		public int CompareTo(object obj)
		{
			var doubleBase64Obj = obj as DoubleBase64;
			if (doubleBase64Obj == null)
			{
				return 0;
			}
			return CompareTo(doubleBase64Obj);
		}

		/// <summary>
		/// Uses double.CompareTo, which places NaN before every other value.
		/// </summary>
		public int CompareTo(DoubleBase64 other)
		{
			return Value.CompareTo(other.Value);
		}
	}

	public static class DoubleBase64Factory
	{
		public static DoubleBase64 CreateDoubleBase64(double value)
		{
			return new DoubleBase64(value);
		}

		/// <summary>
		/// Goes through decimal, so 0.1f becomes 0.1 rather than 0.100000001490116.
		/// </summary>
		public static DoubleBase64 CreateDoubleBase64(float value)
		{
			return new DoubleBase64(FloatConverter.ConvertToDoubleKeepPrecision(value));
		}

		public static NullableDoubleBase64 CreateNullableDoubleBase64(double? value)
		{
			return new NullableDoubleBase64(value);
		}

		public static NullableDoubleBase64 CreateNullableDoubleBase64(float? value)
		{
			return new NullableDoubleBase64(FloatConverter.ConvertToDoubleKeepPrecision(value));
		}
	}
}
