/*
 * Wash step for immobilization that adds only a solution name.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Immobilization
{
	[DataContract]
	public sealed class WashImmobilizationCommand : BaseImmobilizationCommand
	{
		[DataMember]
		public override string SolutionName { get; set; }
	}
}
