/*
 * Inherits the full AnalyteCommand contract and adds nothing of its own.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Commands
{
	[DataContract]
	public sealed class GeneralCommand : AnalyteCommand
	{
	}
}
