/*
 * Adds no members, so it stores only what BaseCommand marks for storage.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands
{
	[DataContract]
	public sealed class CarryOverCommand : BaseCommand
	{}
}
