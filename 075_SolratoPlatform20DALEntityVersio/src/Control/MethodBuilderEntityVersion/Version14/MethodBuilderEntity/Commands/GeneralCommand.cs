using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Commands
{
  /// <summary>
  /// Class GeneralCommand.
  /// </summary>
  [DataContract]
  public sealed class GeneralCommand : AnalyteCommand
  {
  }
}
