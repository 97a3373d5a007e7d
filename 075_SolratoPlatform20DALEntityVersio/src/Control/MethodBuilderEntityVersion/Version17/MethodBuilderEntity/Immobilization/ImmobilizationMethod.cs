/*
 * Method subtype that adds a stored chip string and a custom-mode flag to the serialized contract.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Immobilization
{
	[DataContract]
	public class ImmobilizationMethod : Method
	{
		[DataMember]
		public string StoredChip { get; set; }

		[DataMember]
		public bool IsCustomMode { get; set; }
	}
}
