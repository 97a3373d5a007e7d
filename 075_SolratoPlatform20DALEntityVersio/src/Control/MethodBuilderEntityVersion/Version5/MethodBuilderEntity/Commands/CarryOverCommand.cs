/*
 * A command contract that adds no members to BaseCommand.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Commands
{
	[DataContract]
	public sealed class CarryOverCommand : BaseCommand
	{
	}
}
