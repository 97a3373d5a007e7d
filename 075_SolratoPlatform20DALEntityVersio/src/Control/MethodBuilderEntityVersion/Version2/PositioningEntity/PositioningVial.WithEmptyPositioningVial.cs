/*
 * Declares PositioningVial, the serialized description of one vial's contents, and
 * EmptyPositioningVial, a subclass with no members of its own.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.PositioningEntity
{
	[DataContract]
	public class PositioningVial
	{
		[DataMember]
		public PositionRowType PositionRowType { get; set; }
		[DataMember]
		public string Solution { get; set; }
		/// <summary>
		/// Nullable, so a missing value stays distinct from zero.
		/// </summary>
		[DataMember]
		public double? Concentration { get; set; }
		[DataMember]
		public double? MolecularWeight { get; set; }
		[DataMember]
		public double? Dilution { get; set; }
		[DataMember]
		public IEnumerable<PositioningVialVariable> Variables { get; set; }
	}
	[DataContract]
	public class EmptyPositioningVial : PositioningVial
	{
	}
}
