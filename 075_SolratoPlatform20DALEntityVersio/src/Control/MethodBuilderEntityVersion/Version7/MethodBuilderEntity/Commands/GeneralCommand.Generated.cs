/*
 * Sealed AnalyteCommand subclass with no added members, serialized as its own contract type.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands
{
	[DataContract]
    public sealed class GeneralCommand : AnalyteCommand
	{
	}
}
