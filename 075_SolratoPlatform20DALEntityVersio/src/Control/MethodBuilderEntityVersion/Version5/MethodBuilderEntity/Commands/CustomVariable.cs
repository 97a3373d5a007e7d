/*
 * A named, numbered variable whose Value is untyped; ValueType is stored beside it to say what
 * kind of value it holds.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Commands
{
	[DataContract]
	public class CustomVariable
	{
		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public int Id { get; set; }

		[DataMember]
		public VariableValueType ValueType { get; set; }

		[DataMember]
		public object Value { get; set; }
	}
}
