using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands
{
	/// <summary>
	/// Contains the value type and the value.
	/// </summary>
	[DataContract]
	public class CustomVariable
	{
		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public int Id { get; set; }

		[DataMember]
		public VariableValueType ValueType { get; set; }

		/// <summary>
		/// Typed as object, so the runtime type of a stored value must be known to the serializer
		/// or reading it fails.
		/// </summary>
		[DataMember]
		public object Value { get; set; }
	}
}
