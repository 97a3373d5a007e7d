using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization
{
	[DataContract]
	public sealed class WashImmobilizationCommand : BaseImmobilizationCommand
	{
		/// <summary>
		/// SolutionName is the only member this command adds to the contract.
		/// </summary>
		[DataMember]
		public override string SolutionName { get; set; }
	}
}
