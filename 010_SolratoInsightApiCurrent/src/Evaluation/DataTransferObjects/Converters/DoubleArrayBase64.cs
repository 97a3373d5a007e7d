/*
 * Wraps a list of doubles for DataContract serialization, where only ValuesBase64 is a data
 * member: reading it encodes Values, and setting it replaces Values with a newly decoded list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters
{
	[DataContract]
	public class DoubleArrayBase64
	{
		public DoubleArrayBase64(List<double> values)
		{
			Values = values;
		}

		public List<double> Values { get; set; }

		[DataMember]
		public string ValuesBase64
		{
			// Encodes afresh on every read and throws if Values is null.
			get => Converters.Base64Converter.Instance.DoubleArrayToBase64(Values.ToArray());
			set => Values = Converters.Base64Converter.Instance.Base64ToDoubleArray(value).ToList();
		}
	}
}
