/*
 * Works like DoubleBase64 but for a nullable double: a null Value serializes as a null string, a
 * null string reads back as a null Value, and other values go through Base64Converter.
 */
using System.Runtime.Serialization;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters
{
	[DataContract]
	public class NullableDoubleBase64
	{
		public NullableDoubleBase64(double? value)
		{
			Value = value;
		}

		public double? Value { get; set; }

		[DataMember]
		public string NullableValueBase64
		{
			get => Value.HasValue ? Converters.Base64Converter.Instance.DoubleToBase64(Value.Value) : null;
			set => Value = value is null ? null : Converters.Base64Converter.Instance.Base64ToDouble(value);
		}
	}
}
