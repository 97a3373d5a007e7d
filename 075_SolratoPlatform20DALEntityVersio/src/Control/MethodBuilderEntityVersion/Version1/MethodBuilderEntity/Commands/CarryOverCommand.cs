using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity.Commands
{
	/// <summary>
    /// The carry over command.
    /// </summary>
    [DataContract]
	public sealed class CarryOverCommand : BaseCommand
	{
	}
}
