/*
 * Declares a sealed command type that adds nothing to BaseCommand.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.MethodBuilderEntity.Commands
{
	[DataContract]
	public sealed class CarryOverCommand : BaseCommand
	{}
}
